/*
 * Reads a text mesh made of three count lines for bones, vertices and faces, one line per vertex,
 * then five lines per face: three vertex indices, a normal, and three texture coordinates.
 * Vertices are copied per face corner so each corner gets its own texture coordinate. Normals and
 * tangents are computed afterward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Resources;
using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Utility;
using ELTERIX.Engine.Core;

namespace ELTERIX.Engine.Resources.Importer
{
    class ImportFXM : Mesh
    {
        public ImportFXM()
        {
        }

        /// <summary>
        /// Each helper reads the space-separated values after the line's first token, and Trim
        /// strips the \r left when lines end in CRLF. Separators must be single spaces, since
        /// Split(' ') yields empty tokens for doubled spaces.
        /// </summary>
        int GetIntParam(string line)
        {
            return System.Convert.ToInt32(line.Split(' ')[1].Trim());
        }
        float[] GetFloat2Param(string line)
        {
            float[] rt = new float[2];
            string[] flts = line.Split(' ');
            rt[0] = StringUtil.ToFloat(flts[1].Trim());
            rt[1] = StringUtil.ToFloat(flts[2].Trim());
            return rt;
        }
        float[] GetFloat3Param(string line)
        {
            float[] rt = new float[3];
            string[] flts = line.Split(' ');
            rt[0] = StringUtil.ToFloat(flts[1].Trim());
            rt[1] = StringUtil.ToFloat(flts[2].Trim());
            rt[2] = StringUtil.ToFloat(flts[3].Trim());
            return rt;
        }
        int[] GetInt3Param(string line)
        {
            int[] rt = new int[3];
            string[] flts = line.Split(' ');
            rt[0] = System.Convert.ToInt32(flts[1].Trim());
            rt[1] = System.Convert.ToInt32(flts[2].Trim());
            rt[2] = System.Convert.ToInt32(flts[3].Trim());
            return rt;
        }
    
        public override void Load()
        {
            string rawData = Kernel.Vfs.LoadText(Path);
            string[] lines = rawData.Split('\n');
            int index = 0;
            int boneNumber = GetIntParam(lines[index++]);
            int vertexNumber = GetIntParam(lines[index++]);
            int faceNumber = GetIntParam(lines[index++]);
            for (int i = 0; i < vertexNumber; i++)
            {
                float[] tmp = GetFloat3Param(lines[index++]);
                this.vertices.Add(new Vector3(tmp[0], tmp[1], tmp[2]));
            }
            List<Vector3> expandVertices =
                new List<Vector3>();
            // Indices are zero-based into the vertex list. Each corner is appended and indexed in
            // order, so the face list becomes 0, 1, 2, 3, ... and face i owns entries 3i to 3i+2.
            for (int i = 0; i < faceNumber; i++)
            {
                int[] tmp = GetInt3Param(lines[index++]);
                this.faces.Add((uint)expandVertices.Count);
                expandVertices.Add(this.vertices[tmp[0]]);
                this.faces.Add((uint)expandVertices.Count);
                expandVertices.Add(this.vertices[tmp[1]]);
                this.faces.Add((uint)expandVertices.Count);
                expandVertices.Add(this.vertices[tmp[2]]);
                // Read only to step past the line; the normals come from CalculateNormals.
                GetFloat3Param(lines[index++]); //Normal
                for (int j = 0; j < 3; j++)
                {
                    float[] texcoord = GetFloat2Param(lines[index++]);
                    this.texCoords.Add(new Vector2(
                        texcoord[0], texcoord[1]));
                }
            }
            // Swapping in the expanded list makes vertices, faces and texCoords line up one entry
            // per corner before normals and tangents are computed.
            this.vertices = expandVertices;
            CalculateNormals();
            CalculateTangents();
            Flush();
            base.Load();
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Loaded mesh " + Path);
        }
    }
}
