/*
 * Merges the meshes of an object and its children into one mesh on the object itself, then uses
 * that mesh for a MeshCollider and hides the renderer. combineMeshesAndColliders resets the root
 * transform, runs the mesh merge, then runs the collider step that reads the merge's result, and
 * finally restores the transform. The merged mesh takes the material of the root's renderer, or
 * failing that, the renderer of the first mesh filter found.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Quantum.Utils
{
    public static class AutoMeshCollider
    {
        public static void combineMeshesAndColliders(GameObject _targetObject, bool _convex)
        {
            Vector3 _originalPosition = _targetObject.transform.position;
            Quaternion _originalRotation = _targetObject.transform.rotation;
            Vector3 _originalScale = _targetObject.transform.localScale;

            // With the root reset, each child's localToWorldMatrix in combineMeshes describes its
            // placement relative to the root. The merged vertices then land in the right place
            // once the original transform is restored.
            _targetObject.transform.position = Vector3.zero;
            _targetObject.transform.rotation = Quaternion.identity;
            _targetObject.transform.localScale = Vector3.one;

            combineMeshes(_targetObject);
            combineColliders(_targetObject, _convex);

            _targetObject.transform.position = _originalPosition;
            _targetObject.transform.rotation = _originalRotation;
            _targetObject.transform.localScale = _originalScale;
        }

        static void combineMeshes(GameObject _targetObject)
        {
            MeshFilter _parentMeshFilter = _targetObject.GetComponent<MeshFilter>();

            MeshFilter[] meshFilters = _targetObject.GetComponentsInChildren<MeshFilter>();

            CombineInstance[] combine = new CombineInstance[meshFilters.Length + (_parentMeshFilter != null ? 1 : 0)];

            int index = 0;
            if (_parentMeshFilter != null)
            {
                combine[index].mesh = _parentMeshFilter.sharedMesh;
                combine[index].transform = _parentMeshFilter.transform.localToWorldMatrix;
                index++;
            }

            foreach (MeshFilter meshFilter in meshFilters)
            {
                // GetComponentsInChildren also returns the root's own filter, and it is skipped
                // here because the block above has already added it.
                if (meshFilter.gameObject == _targetObject) continue;

                combine[index].mesh = meshFilter.sharedMesh;
                combine[index].transform = meshFilter.transform.localToWorldMatrix;
                index++;
            }

            MeshFilter targetMeshFilter = _targetObject.GetComponent<MeshFilter>();
            if (targetMeshFilter == null)
            {
                targetMeshFilter = _targetObject.AddComponent<MeshFilter>();
            }
            // A new mesh with 32-bit indices replaces the root's mesh, so a merge of more than
            // 65,535 vertices still fits. The root's old sharedMesh was already captured in
            // combine, so its geometry is kept.
            targetMeshFilter.mesh = new Mesh { indexFormat = IndexFormat.UInt32 };
            targetMeshFilter.mesh.CombineMeshes(combine);

            MeshRenderer meshRenderer = _targetObject.GetComponent<MeshRenderer>();
            if (meshRenderer == null)
            {
                meshRenderer = _targetObject.AddComponent<MeshRenderer>();
            }

            // Material rule: the root renderer's material comes first, then that of the first
            // child filter's renderer. If neither exists, the renderer keeps its current material.
            Material commonMaterial = null;
            if (_parentMeshFilter != null && _parentMeshFilter.GetComponent<MeshRenderer>() != null)
            {
                commonMaterial = _parentMeshFilter.GetComponent<MeshRenderer>().sharedMaterial;
            }

            if (commonMaterial == null && meshFilters.Length > 0 && meshFilters[0].GetComponent<MeshRenderer>() != null)
            {
                commonMaterial = meshFilters[0].GetComponent<MeshRenderer>().sharedMaterial;
            }

            if (commonMaterial != null)
            {
                meshRenderer.sharedMaterial = commonMaterial;
            }

            _targetObject.SetActive(true);
        }

        static void combineColliders(GameObject _targetObject, bool _convex)
        {
            MeshFilter targetMeshFilter = _targetObject.GetComponent<MeshFilter>();

            MeshCollider meshCollider = _targetObject.GetComponent<MeshCollider>();
            if (meshCollider == null)
            {
                meshCollider = _targetObject.AddComponent<MeshCollider>();
            }
            // This reads the merged mesh assigned in combineMeshes, so this step must run after
            // the merge.
            meshCollider.sharedMesh = targetMeshFilter.mesh;
            meshCollider.convex = _convex;

            if (_targetObject.TryGetComponent(out MeshRenderer _meshRenderer))
            {
                // The renderer is disabled, not removed, so the merged mesh acts as collision
                // geometry only.
                _meshRenderer.enabled = false;
            }
        }
    }
}
