/*
 * Each frame, reads the vertices of the attached MeshFilter's mesh into a fresh list through
 * GetVertices.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mesh : MonoBehaviour {

    void Start () {
		
	}

    void Update ()
    {
        render(GetComponent<MeshFilter>());
    }

    void render(MeshFilter meshFilter)
    {
        List<Vector3> vertices = new List<Vector3>();
        meshFilter.mesh.GetVertices(vertices);
        for (int i = 0; i < vertices.Count; i++)
        {
        }
    }
}
