/*
 * Named node in a transform tree: each node evaluates its position, rotation and scale splines at
 * a time value into a local matrix and combines it with its parent's world matrix. Update runs
 * top-down, so a parent's world matrix is computed before its children read it. Properties marked
 * Browsable(false) are hidden from property grid editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tao.OpenGl;

using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    public class SceneNode
    {
        [Browsable(false)]
        public Spline3 Position
        {
            get { return position; }
            set { position = value; }
        }
        [Browsable(false)]
        public Spline3 Rotation
        {
            get { return rotation; }
        }
        [Browsable(false)]
        public Spline3 Scale
        {
            get { return scale; }
        }
        [ReadOnly(true)]
        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }
        [Browsable(false)]
        public virtual Scene ParentScene
        {
            get { return parentScene; }
            set { parentScene = value; }
        }
        [Browsable(false)]
        public virtual SceneNode Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        public virtual bool Visible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }
        [Browsable(false)]
        public virtual Matrix4 WorldMatrix
        {
            get { return worldMatrix; }
        }
        [Browsable(false)]
        public virtual Matrix4 LocalMatrix
        {
            get { return localMatrix; }
        }

        protected string name = "";
        protected Scene parentScene;
        protected SceneNode parent;
        protected List<SceneNode> children = new List<SceneNode>();
        protected Matrix4 localMatrix = new Matrix4();
        protected Matrix4 worldMatrix = new Matrix4();
        protected bool isVisible = true;
        protected Spline3 position = new Spline3(0, 0, 0);
        protected Spline3 rotation = new Spline3(0, 0, 0);
        protected Spline3 scale = new Spline3(1, 1, 1);

        public SceneNode(string pName)
        {
            name = pName;
        }
        /// <summary>
        /// Depth-first search that checks this node before its children and returns the first
        /// match, or null if none matches.
        /// </summary>
        public SceneNode FindNode(string pName)
        {
            if (name == pName)
                return this;
            foreach (SceneNode node in children)
            {
                SceneNode res = node.FindNode(pName);
                if (res != null)
                    return res;
            }
            return null;
        }
        /// <summary>
        /// A child is attached only when it belongs to the same scene as this node; otherwise the
        /// call does nothing. This node's ParentScene must be set, since Equals is called on it.
        /// </summary>
        public virtual void AddChild(SceneNode pChild)
        {
            if (parentScene.Equals(pChild.parentScene))
            {
                children.Add(pChild);
                pChild.Parent = this;
            }
        }
        /// <summary>
        /// Steps are applied in the order translate, rotate X, rotate Y, rotate Z, scale, and
        /// changing the order changes the result. parent.worldMatrix must already be current for
        /// this time, which the top-down order of Update ensures.
        /// </summary>
        public void Transformation(float pTime)
        {
            Vector3 pos = position.Evaluate(pTime);
            Vector3 rot = rotation.Evaluate(pTime);
            Vector3 scal = scale.Evaluate(pTime);
            localMatrix.Identity();
            localMatrix.Translate(pos.x, pos.y, pos.z);
            localMatrix.RotateX(rot.x);
            localMatrix.RotateY(rot.y);
            localMatrix.RotateZ(rot.z);
            localMatrix.Scale(scal.x, scal.y, scal.z);
            if (parent == null)
                worldMatrix = localMatrix;
            else
                worldMatrix = parent.worldMatrix * localMatrix;
        }
        public virtual void Update(float pTime)
        {
            Transformation(pTime);
            UpdateChildren(pTime);
        }
        public void UpdateChildren(float pTime)
        {
            foreach (SceneNode node in children)
                node.Update(pTime);
        }
    }
}
