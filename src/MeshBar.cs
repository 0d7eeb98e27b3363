/*
 * Draws a progress bar by moving the right-hand vertices of a mesh. Vertex 0 gives the fixed left
 * edge, vertex 2 the current right edge, and SetProgress shifts every vertex from index 2 on so
 * the right edge lands at startPos + (progress + 0.01) * range. Init runs lazily, so SetProgress
 * works even before Awake.
 */
using UnityEngine;

public class MeshBar : MonoBehaviour {
    private Mesh mesh;
    private float startPos;
    private float range;
    private Vector3[] verts;
    private bool initialized = false;
	
    void Awake() {
        if (!initialized) Init();
    }

    private void Init() {
        mesh = GetComponent<MeshFilter>().mesh;
        verts = mesh.vertices;
        startPos = verts[0].x;
        range = verts[2].x - startPos + 0.035f;
        initialized = true;
    }

    public void SetProgress(float progress) {

        if (!initialized) Init();

        float localPosition = verts[2].x - startPos;
		
        for (int i = 2; i < verts.Length; i++) {
            // Example: with startPos 0, range 1 and the edge at 0.5, progress 0.2 moves each
            // vertex by 0.5 - 0.21 = 0.29, putting the edge at 0.21.
            verts[i].x -= localPosition - (progress + 0.01f) * range;
        }
        mesh.vertices = verts;
    }
}
