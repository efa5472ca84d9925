/*
 * Caches resources by path, choosing an importer from the file extension on first request and
 * loading the resource lazily in Get. StartUp must run before any other call, because it creates
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Resources.Importer;

namespace ELTERIX.Engine.Resources
{
    public class ResourceManager
   {
      private Dictionary<string, Resource> resourceList;

      private void AddResource(string pPath)
      {
         Resource resource = null;
         // Only the extension is lowercased for the switch, while the dictionary key keeps the
         // given case, so "A.PNG" and "a.png" become separate entries.
         FileInfo info = new FileInfo(pPath.ToLower());
         switch (info.Extension)
         {
            case ".png":
            case ".bmp":
            case ".jpg":
            case ".gif":
            case ".tga":
               resource = new ImportTexture2d();
               break;
            case ".cubemap":
               resource = new ImportCubeMap();
               break;
            case ".1dtexture":
               resource = new ImportTexture1d();
               break;
            case ".shader":
               resource = new ImportShader();
               break;
            case ".mesh":
               resource = new ImportFXM();
               break;
            case ".fxm":
               resource = new ImportFXM();
               break;
            case ".obj":
               resource = new ImportOBJ();
               break;
            // An unknown extension adds nothing, so the indexing in Get that follows throws
            // KeyNotFoundException.
            default:
               return;
         }
         resource.Path = pPath;
         this.resourceList[pPath] = resource;
      }
      public void StartUp()
      {
         Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Initializing...");
         this.resourceList = new Dictionary<string, Resource>();
      }
      public void ShutDown()
      {
         Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Shutting down. Releasing all resources...");
         foreach (Resource resource in this.resourceList.Values)
         {
            resource.Release();
         }
      }
      /// <summary>
      /// Registers a ready-made resource under its own Path and marks it loaded, so Get never calls
      /// Load on it. An existing entry with that path is replaced, and null is ignored.
      /// </summary>
      public void AddResource(Resource pRes)
      {
         if (pRes != null)
         {
            pRes.IsLoaded = true;
            this.resourceList[pRes.Path] = pRes;
         }
      }
      /// <summary>
      /// Load is called whenever the entry is not marked loaded.
      /// </summary>
      public Resource Get(string pPath)
      {
         if (!this.resourceList.ContainsKey(pPath))
            this.AddResource(pPath);
         if (this.resourceList[pPath].IsLoaded)
            return this.resourceList[pPath];
         this.resourceList[pPath].Load();
         return this.resourceList[pPath];
      }
      /// <summary>
      /// True once a path is registered, whether or not it has been loaded.
      /// </summary>
      public bool Exists(string pPath)
      {
         if (!this.resourceList.ContainsKey(pPath))
            return false;
         return true;
      }
      public string[] GetAll()
      {
         string[] paths = new string[this.resourceList.Count];
         int i = 0;
         foreach (Resource resource in this.resourceList.Values)
         {
            paths[i] = resource.Path;
            i++;
         }
         return paths;
      }
   }
}
