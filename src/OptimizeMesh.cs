/*
 * Caches this object's MeshFilter and its shared mesh on start, in the editor as well as in play
 * mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class OptimizeMesh : MonoBehaviour
{
    [Range(0f, 1f)]
    [SerializeField]
    private float _quality = 0.5f;

    private MeshFilter _renderer;

    private Mesh _mesh;

    private void Start()
    {
        _renderer = GetComponent<MeshFilter>();
        _mesh = _renderer.sharedMesh;
    }
}
