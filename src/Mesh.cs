using System.Collections.Generic;
using UnityEngine;

public class Mesh : MonoBehaviour {

    void Start () {
		
	}

    void Update ()
    {
        // Reading MeshFilter.mesh gives this object its own mesh instance on first access.
        render(GetComponent<MeshFilter>());
    }

    void render(MeshFilter render)
    {
        List<Vector3> test = new List<Vector3>();
        render.mesh.GetVertices(test);
        for (int i = 0; i < test.Count; i++)
        {
        }
    }
}
