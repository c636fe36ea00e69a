/*
 * One resource DNA instance with two locations and an age.
 */
using UnityEngine;

namespace Gaia
{
    public struct ProtoDNAInst
    {
        public ResourceProtoDNA dna;
        public Vector3 locationWU;
        public Vector3 locationTU;
        public int age;
    }
}
