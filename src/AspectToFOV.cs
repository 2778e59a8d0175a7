/*
 * Maps the camera's aspect ratio through two curves to its field of view and orthographic size,
 * rechecking every frame, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AspectToFOV : MonoBehaviour 
{
	public AnimationCurve aspectToFOV;
	public AnimationCurve aspectToSize;
	private float lastAspect;
    public bool autoDisable = true;
	
	public void SetValues ()
	{
		// Skips work while the aspect stays within 0.01 of the last applied value.
		if (lastAspect <= camera.aspect+0.01f && lastAspect >= camera.aspect-0.01f) return;
		lastAspect = camera.aspect;
		
		if (aspectToFOV != null) camera.fov = aspectToFOV.Evaluate(lastAspect);
		if (aspectToSize != null) camera.orthographicSize = aspectToSize.Evaluate(lastAspect);
	}

	void Start ()
	{
		SetValues ();
        // On iPhone player builds, autoDisable stops Update after the first apply.
        if (Application.isPlaying && !Application.isEditor && autoDisable && Application.platform == RuntimePlatform.IPhonePlayer)
            enabled = false;
	}
	
	void Update () 
	{
		SetValues ();
	}
}
