/*
 * Builds a mesh from OBJ-style text: positions, texture coordinates and normals go into temporary
 * lists and triangle faces are read as index triples. Each face corner is then copied into flat
 * per-vertex lists, so every corner gets its own vertex. Normals are recomputed when the file
 * contains a generatednormals line, tangents are always computed, and the result is flushed before
 * base loading runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ELTERIX.Engine;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Resources.Importer
{
    internal class ImportOBJ : Mesh
    {
        private Boolean generatedNormals = false;

        public ImportOBJ() { }

        /// <summary>
        /// Loads this object by its path and builds everything that is needed 
        /// </summary>
        public override void Load()
        {
            // Cleanup
            vertices.Clear();
            vertexNormals.Clear();
            faceNormals.Clear();
            texCoords.Clear();
            faces.Clear();
            tangents.Clear();  

            // Helper values
            List<Vector3> tempVertices = new List<Vector3>();
            List<Vector3> tempVertexNormals = new List<Vector3>();
            List<Vector2> tempTexCoords = new List<Vector2>();
            List<int> tempFaces = new List<int>();

            String source = Kernel.Vfs.LoadText(Path);
            String[] lines = source.Split('\n');
            String[] data;

            // A fixed en-US culture makes '.' the decimal separator whatever the system locale is.
            CultureInfo cInfo = CultureInfo.CreateSpecificCulture("en-US");
            for (int i = 0; i < lines.Length; ++i)
            {
                string line = lines[i];
                data = line.Split(' ');
                // Lines whose first space-separated token matches none of these keys are ignored.
                switch (data[0])
                {
                    case "v":
                        // Values come from the third to fifth tokens, so "v  1 2 3" with two
                        // spaces splits into "v", "", "1", "2", "3".
                        tempVertices.Add(new Vector3(Convert.ToSingle(data[2], cInfo), Convert.ToSingle(data[3], cInfo), Convert.ToSingle(data[4], cInfo)));
                        break;
                    case "vt":
                        tempTexCoords.Add(new Vector2(Convert.ToSingle(data[2], cInfo), Convert.ToSingle(data[3], cInfo)));
                        break;
                    case "generatednormals":
                        generatedNormals = true;
                        break;
                    case "vn":
                        tempVertexNormals.Add(new Vector3(Convert.ToSingle(data[2], cInfo), Convert.ToSingle(data[3], cInfo), Convert.ToSingle(data[4], cInfo)));
                        break;
                    case "f":
                        String[] c1 = data[1].Split('/');
                        String[] c2 = data[2].Split('/');
                        String[] c3 = data[3].Split('/');
                        // Each corner must be a v/vt/vn triple; the 1-based indices are stored
                        // 0-based, nine per triangle, e.g. "5/2/7" adds 4, 1, 6.
                        tempFaces.Add(Convert.ToInt32(c1[0], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c1[1], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c1[2], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c2[0], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c2[1], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c2[2], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c3[0], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c3[1], cInfo) - 1);
                        tempFaces.Add(Convert.ToInt32(c3[2], cInfo) - 1);
                        break;
                }
            }
            // Corner j of triangle i becomes vertex i*3+j, so Insert on the cleared lists appends
            // in order; e.g. triangle 1, corner 2 is vertex 5 and reads position, texcoord and
            // normal indices from tempFaces[15], [16] and [17].
            for (int i = 0; i < tempFaces.Count / 9; ++i)
            {
                for (int j = 0; j < 3; ++j)
                {
                    uint entryindex = (uint)(i * 3 + j);
                    vertices.Insert((int)entryindex, tempVertices[tempFaces[i * 9 + j * 3 + 0]]);
                    vertexNormals.Insert((int)entryindex, tempVertexNormals[tempFaces[i * 9 + j * 3 + 2]]);
                    texCoords.Insert((int)entryindex, tempTexCoords[tempFaces[i * 9 + j * 3 + 1]]);
                    faces.Add(entryindex);
                }
            }

            if (generatedNormals)
            {
                CalculateNormals();
            }
            CalculateTangents();
            Flush();

            base.Load();
        }
    }
}
