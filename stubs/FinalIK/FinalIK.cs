// Stand-in for the FinalIK asset (LookAtIK, CCDIK and their solvers): components that store the weights and targets set on them; no IK is solved. Not FinalIK's code.
using UnityEngine;

namespace RootMotion.FinalIK
{
    [System.Serializable]
    public class IKSolver
    {
        public float IKPositionWeight = 1f;
    }

    [System.Serializable]
    public class IKSolverHeuristic : IKSolver
    {
        public Transform target;
    }

    [System.Serializable]
    public class IKSolverCCD : IKSolverHeuristic { }

    [System.Serializable]
    public class IKSolverLookAt : IKSolver
    {
        public Transform target;
        public float headWeight = 0.5f;
        public float eyesWeight = 1f;
    }

    public class LookAtIK : MonoBehaviour
    {
        public IKSolverLookAt solver = new IKSolverLookAt();
    }

    public class CCDIK : MonoBehaviour
    {
        public IKSolverCCD solver = new IKSolverCCD();
    }
}
