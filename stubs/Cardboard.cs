// Stand-in for the Cardboard VR SDK's Cardboard component: a device, so settings are kept and Recenter only counts calls.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public enum DistortionCorrectionMethod { None, Native, Unity }

    public bool VRModeEnabled;
    public DistortionCorrectionMethod DistortionCorrection = DistortionCorrectionMethod.Unity;
    public int recenterCount;

    public void Recenter()
    {
        recenterCount++;
    }
}
