using System.Collections.Generic;
using Tao.OpenGl;
using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Resources;

namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// Triangle mesh: three face indices per triangle into the vertex lists. Flush compiles it into
    /// a display list with the normal in gl_Normal, the uv in texture unit 0 and the tangent in
    /// texture unit 1.
    /// </summary>
    public class Mesh : Resource
    {
        protected List<Vector3> vertices = new List<Vector3>();
        protected List<Vector3> vertexNormals = new List<Vector3>();
        protected List<Vector3> faceNormals = new List<Vector3>();
        protected List<Vector3> tangents = new List<Vector3>();
        protected List<Vector2> texCoords = new List<Vector2>();
        protected List<uint> faces = new List<uint>();
        private Vector3[] flushedVertices;
        private int displayList;
        private bool drawNormals;

        /// <summary>
        /// The vertices as flushed, indexed by the uint entries of Faces.
        /// </summary>
        public Vector3[] Vertices
        {
            get { return flushedVertices; }
        }
        public List<uint> Faces
        {
            get { return faces; }
        }
        public bool DrawNormals
        {
            get { return drawNormals; }
            set { drawNormals = value; }
        }

        /// <summary>
        /// One normal per face; each vertex takes the normal of its face.
        /// </summary>
        public void CalculateNormals()
        {
            faceNormals.Clear();
            vertexNormals.Clear();
            foreach (Vector3 v in vertices)
                vertexNormals.Add(new Vector3());
            for (int i = 0; i + 2 < faces.Count; i += 3)
            {
                Vector3 n = Vector3.Cross(vertices[(int)faces[i + 1]] - vertices[(int)faces[i]], vertices[(int)faces[i + 2]] - vertices[(int)faces[i]]);
                n.Normalize();
                faceNormals.Add(n);
                for (int j = 0; j < 3; j++)
                    vertexNormals[(int)faces[i + j]] = n;
            }
        }

        /// <summary>
        /// The direction of increasing u on each face, given to the face's three vertices.
        /// </summary>
        public void CalculateTangents()
        {
            tangents.Clear();
            foreach (Vector3 v in vertices)
                tangents.Add(new Vector3(1, 0, 0));
            for (int i = 0; i + 2 < faces.Count; i += 3)
            {
                int i0 = (int)faces[i], i1 = (int)faces[i + 1], i2 = (int)faces[i + 2];
                Vector3 e1 = vertices[i1] - vertices[i0], e2 = vertices[i2] - vertices[i0];
                float du1 = texCoords[i1].x - texCoords[i0].x, dv1 = texCoords[i1].y - texCoords[i0].y;
                float du2 = texCoords[i2].x - texCoords[i0].x, dv2 = texCoords[i2].y - texCoords[i0].y;
                float det = du1 * dv2 - du2 * dv1;
                if (det == 0)
                    continue;
                Vector3 t = (e1 * dv2 - e2 * dv1) * (1.0f / det);
                t.Normalize();
                tangents[i0] = tangents[i1] = tangents[i2] = t;
            }
        }

        /// <summary>
        /// Hands the lists to OpenGL as a display list.
        /// </summary>
        public void Flush()
        {
            flushedVertices = vertices.ToArray();
            if (displayList == 0)
                displayList = Gl.glGenLists(1);
            Gl.glNewList(displayList, Gl.GL_COMPILE);
            Gl.glBegin(Gl.GL_TRIANGLES);
            foreach (uint f in faces)
            {
                int i = (int)f;
                Gl.glMultiTexCoord3f(Gl.GL_TEXTURE1, tangents[i].x, tangents[i].y, tangents[i].z);
                Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, texCoords[i].x, texCoords[i].y);
                Gl.glNormal3f(vertexNormals[i].x, vertexNormals[i].y, vertexNormals[i].z);
                Gl.glVertex3f(vertices[i].x, vertices[i].y, vertices[i].z);
            }
            Gl.glEnd();
            Gl.glEndList();
        }

        public void Render()
        {
            Gl.glCallList(displayList);
            if (drawNormals)
            {
                Gl.glBegin(Gl.GL_LINES);
                for (int i = 0; i < vertices.Count; i++)
                {
                    Vector3 end = vertices[i] + vertexNormals[i] * 0.1f;
                    Gl.glVertex3f(vertices[i].x, vertices[i].y, vertices[i].z);
                    Gl.glVertex3f(end.x, end.y, end.z);
                }
                Gl.glEnd();
            }
        }

        public override void Release()
        {
            if (displayList != 0)
                Gl.glDeleteLists(displayList, 1);
            displayList = 0;
        }
    }
}
