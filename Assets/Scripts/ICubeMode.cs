/// <summary>
/// A mode of the cube that CubeManager starts when the cube is gazed at.
/// </summary>
public interface ICubeMode {

	bool IsActive ();
	void Enter ();
}
