/*
 * Pressing D replaces the height of every vertex in the MeshFilter's mesh with a random value
 * between 0 and Amplitude, keeping x and z, then recomputes bounds and normals and assigns the
 * mesh back.
 */
using UnityEngine;

public class MeshDisplacer : MonoBehaviour
{
    public Mesh TargetMesh;
    public MeshFilter r;

    public float Amplitude;
    [Range(0, 100)]
    public float t;



    // Start is called before the first frame update
    void Start()
    {
        TargetMesh = r.mesh;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
            DisplaceMesh();
    }

    public void DisplaceMesh()
    {
        Vector3 v = Vector3.zero;
        Vector3[] vertices = TargetMesh.vertices;
        for (int i = 0; i < TargetMesh.vertexCount; ++i)
        {
            v = TargetMesh.vertices[i];
            // Heights are replaced, not offset: a flat plane with Amplitude 2 ends with each y
            // somewhere between 0 and 2.
            v.y = Random.Range(0, Amplitude);
            vertices[i] = v;
        }

        TargetMesh.vertices = vertices;
        // Bounds must follow the new heights for culling, and normals for lighting.
        TargetMesh.RecalculateBounds();
        TargetMesh.RecalculateNormals(); 

        r.mesh = TargetMesh;
    }
}
