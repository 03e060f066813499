/*
 * Holds fixed default world positions and rotations for rack slots, keyed by ids 1 through 23, and
 * hands them out through nullable lookups. Both tables are built once in the constructor and are
 * only read afterwards. An id has a full default placement only when it appears in both
 * dictionaries, and every id here does. The f suffix makes each literal a float, so digits beyond
 * float precision carry no effect.
 */
using System.Collections.Generic;
using Quantum.Core.Common;
using UnityEngine;

namespace Aquaponics.Rack.Data
{
    public class DefaultRackPositionRegistry : Singleton<DefaultRackPositionRegistry>
    {
        // Dictionaries ini menyimpan data yang di-hardcode
        private readonly Dictionary<int, Vector3> defaultPositions;
        /// <summary>
        /// Set in the constructor and never reassigned; readonly fixes the reference, though the
        /// dictionary itself remains mutable.
        /// </summary>
        private readonly Dictionary<int, Quaternion> defaultRotations;

        // Method untuk mendapatkan posisi default berdasarkan ID
        public Vector3? getRackPosition(int _id)
        {
            // Returns null rather than Vector3.zero for ids outside the table, so callers can tell
            // "no default" apart from the world origin.
            return defaultPositions.TryGetValue(_id, out Vector3 position) ? position : (Vector3?)null;
        }

        public Quaternion? getRackRotation(int _id)
        {
            // Same contract as getRackPosition: an id missing from the table gives null, not
            // Quaternion.identity.
            return defaultRotations.TryGetValue(_id, out Quaternion rotation) ? rotation : (Quaternion?)null;
        }

        // Constructor
        public DefaultRackPositionRegistry()
        {
            // Inisialisasi dictionary dengan data yang di-hardcode
            defaultPositions = new Dictionary<int, Vector3>
            {
                { 1, new Vector3(52.480240000000023f, 0.42f, -26.23f) },
                { 2, new Vector3(50.294f, 0.42f, -26.23f) },
                { 3, new Vector3(48.073999999999991f, 0.42f, -26.23f) },
                { 4, new Vector3(48.07f, 0.42f, -27.811f) },
                { 5, new Vector3(50.322f, 0.42f, -27.811f) },
                { 6, new Vector3(52.480000000000004f, 0.42f, -27.811f) },
                { 7, new Vector3(52.51f, 0.42f, -32.533f) },
                { 8, new Vector3(50.29800000000001f, 0.42f, -32.533f) },
                { 9, new Vector3(48.118f, 0.42f, -32.533f) },
                { 10, new Vector3(48.070000000000007f, 0.42f, -34.033f) },
                { 11, new Vector3(50.32f, 0.42f, -34.033f) },
                { 12, new Vector3(52.479999999999997f, 0.42f, -34.033f) },
                { 13, new Vector3(42.849000000000004f, 0.362f, -22.84f) },
                { 14, new Vector3(42.849f, 0.362f, -20.655f) },
                { 15, new Vector3(42.780243941145953f, 0.291f, -33.736928438964807f) },
                { 16, new Vector3(42.78f, 0.291f, -31.557f) },
                { 17, new Vector3(42.78f, 0.291f, -29.436000000000014f) },
                { 18, new Vector3(42.78f, 0.291f, -27.25f) },
                { 19, new Vector3(42.780000000000008f, 0.291f, -25.12900000000001f) },
                { 20, new Vector3(48.141244202400175f, 0.345f, -38.819999999999993f) },
                { 21, new Vector3(50.273239321892253f, 0.345f, -38.819999999999993f) },
                { 22, new Vector3(52.480243941145938f, 0.345f, -38.82f) },
                { 23, new Vector3(42.83599999999999f, 0.351f, -38.47f) }
            };

            // Rotations use the same ids as the positions. (0,0,0,1) is the identity rotation and
            // (0,1,0,0) is a half turn about the Y axis, so ids 4–6 and 10–12 face opposite to ids
            // 1–3 and 7–9. Entries with y and w both near 0.7071 are close to a quarter turn about
            // Y.
            defaultRotations = new Dictionary<int, Quaternion>
            {
                { 1, new Quaternion(0f, 0f, 0f, 1f) },
                { 2, new Quaternion(0f, 0f, 0f, 1f) },
                { 3, new Quaternion(0f, 0f, 0f, 1f) },
                { 4, new Quaternion(0f, 1f, 0f, 0f) },
                { 5, new Quaternion(0f, 1f, 0f, 0f) },
                { 6, new Quaternion(0f, 1f, 0f, 0f) },
                { 7, new Quaternion(0f, 0f, 0f, 1f) },
                { 8, new Quaternion(0f, 0f, 0f, 1f) },
                { 9, new Quaternion(0f, 0f, 0f, 1f) },
                { 10, new Quaternion(0f, 1f, 0f, 0f) },
                { 11, new Quaternion(0f, 1f, 0f, 0f) },
                { 12, new Quaternion(0f, 1f, 0f, 0f) },
                { 13, new Quaternion(2.6231431E-08f, 0.70710578f, 1.8544036E-08f, 0.70710784f) },
                { 14, new Quaternion(2.6231431E-08f, 0.70710578f, 1.8544036E-08f, 0.70710784f) },
                { 15, new Quaternion(2.6231431E-08f, 0.70710578f, 1.8544036E-08f, 0.70710784f) },
                { 16, new Quaternion(2.623143E-08f, 0.70710582f, 1.8544037E-08f, 0.70710784f) },
                { 17, new Quaternion(2.623143E-08f, 0.70710582f, 1.8544037E-08f, 0.70710784f) },
                { 18, new Quaternion(2.623143E-08f, 0.70710582f, 1.8544037E-08f, 0.70710784f) },
                { 19, new Quaternion(2.623143E-08f, 0.70710582f, 1.8544037E-08f, 0.70710784f) },
                { 20, new Quaternion(0f, 0f, 0f, 1f) },
                { 21, new Quaternion(0f, 0f, 0f, 1f) },
                { 22, new Quaternion(0f, 0f, 0f, 1f) },
                { 23, new Quaternion(2.623153E-08f, 0.70710683f, 1.8544408E-08f, 0.70710683f) }
            };
        }
    }
}
