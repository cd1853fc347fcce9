// Stand-in for the VR SDK's head-tracked stereo camera: no head tracking here; the scripts only switch it on and off.
public class VRCamera : UnityEngine.MonoBehaviour { }
