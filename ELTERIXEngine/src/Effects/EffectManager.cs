using System;
using System.Collections.Generic;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Resources;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Graphics;
using Tao.OpenGl;

namespace ELTERIX.Engine.Effects
{
    /// <summary>
    /// Owns the effect list, the frame timer and the render target stack, and drives loading and
    /// per-frame rendering.
    /// </summary>
    public class EffectManager
    {
        /// <summary>
        /// Orders effects by ascending layer, with nulls first, so lower layers render earlier.
        /// </summary>
        public class EffectComparer: IComparer<Effect>
        {
            public int Compare(Effect x, Effect y)
            {
                if (x == null && y == null) return 0;
                if (x == null && y != null) return -1;
                if (x != null && y == null) return 1;
                return x.Layer.CompareTo(y.Layer);
            }
        }

        private Timer timer;
        public Timer Timer
        {
            get { return timer; }
        }

        private bool animStarted = false;

        private List<Effect> effects;
        public List<Effect> All
        {
            get { return effects; }
        }

        private RenderTargetManager renderTarget;
        public RenderTargetManager RenderTarget
        {
            get { return renderTarget; }
        }

        private int loadPhase;
        private int loaded;
        private int toBeLoaded;


        public void StartUp()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Initializing...");

            effects = new List<Effect>();
            renderTarget = new RenderTargetManager();
            timer = new Timer();
            loadPhase = 0;
            loaded = 0;
            // Set to 1 so progress never divides by zero before phase 1 reads the real count.
            toBeLoaded = 1;
        }

        public void ShutDown()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Shutting down...");
            effects = null;
        }

        /// <summary>
        /// Loads one effect per call so the caller can draw progress between steps; returns 0 to 1,
        /// or -1 for an unknown phase.
        /// </summary>
        public float ProcessLoading()
        {
            switch (loadPhase)
            {
                case 0:
                    // The first call returns without work so a progress frame can be shown before
                    // loading starts.
                    loadPhase = 1;
                    return 0.0f;

                case 1:
                    // The count is taken here; AddEffect counts the effects added while loading.
                    toBeLoaded = effects.Count;
                    loaded = 0;
                    loadPhase = 2;
                    return 0.0f;

                case 2:
                    if (effects.Count > loaded)
                    {
                        effects[loaded].Load();

                        Kernel.Logger.Write(this, Logger.LogLevel.INFO, effects[loaded].ToString() + " is loaded.");

                        loaded++;
                        // Effects added while loading were sorted among the unloaded ones only.
                        if (loaded == toBeLoaded)
                            effects.Sort(new EffectComparer());
                        // With 4 effects the calls return 0.25, 0.5, 0.75 and 1.
                        return (float)loaded / (float)toBeLoaded;
                    }
                    loadPhase = 3;
                    return 1.0f;

                case 3:
                    return 1.0f;

                default:
                    return -1.0f;
            }
        }

        /// <summary>
        /// Effects take the layer and time window from here; re-sorting keeps the list in layer
        /// order after every add. While loading, only the effects not yet loaded are re-sorted and
        /// counted, so the loaded ones keep their places before the load cursor.
        /// </summary>
        public void AddEffect(Effect pEffect, int pLayer, int pBegin, int pEnd)
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Adding new effect: " + pEffect.GetType().ToString());

            pEffect.Start = pBegin;
            pEffect.End = pEnd;
            pEffect.Layer = pLayer;
            effects.Add(pEffect);
            int first = 0;
            if (loadPhase == 2 && loaded < toBeLoaded)
            {
                first = loaded;
                toBeLoaded++;
            }
            effects.Sort(first, effects.Count - first, new EffectComparer());
        }

        /// <summary>
        /// Returns how many effects were active this frame.
        /// </summary>
        public int DoFrame()
        {
            if (!animStarted)
            {
                // The timer and the music start on the first frame, not at load, so load time does
                // not eat into the timeline.
                timer.Start();
                Kernel.MusicPlayer.Play();
                animStarted = true;
            }

            List<Effect> renderList = new List<Effect>();

            foreach (Effect effect in effects)
            {
                // Start is inclusive and End exclusive, so back-to-back effects never overlap by a
                // frame.
                if (effect.Start <= timer.Milliseconds && timer.Milliseconds < effect.End && effect.Enabled)
                {
                    renderList.Add(effect);
                }
            }

            // All PreRender calls finish before any Render, letting render-to-texture effects
            // redirect output first.
            foreach (Effect effect in renderList)
            {
                effect.PreRender();
            }

            foreach (Effect effect in renderList)
            {
                // Effects get time relative to their own start.
                effect.Render(timer.Milliseconds - effect.Start);
            }

            return renderList.Count;
        }
    }
}
