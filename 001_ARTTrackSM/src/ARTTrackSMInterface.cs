using UnityEngine;

/// <summary>
/// Opens shared memory at Start and pulls the new tracker frame, if there is one, each rendered frame.
/// </summary>
public class ARTTrackSMInterface : MonoBehaviour
{
    /// <summary>
    /// Null until Start runs, so other scripts must not read it earlier.
    /// </summary>
    public ARTTrackSM.ARTTrackSMObjects allobjects;

	// Use this for initialization
	void Start()
	{
		allobjects = new ARTTrackSM.ARTTrackSMObjects ();
	}
	
	// Update is called once per frame
	void Update()
	{
		
		// If shared memory failed to open in the constructor, the object arrays are never
		// allocated, so update_all must not run.
		if (allobjects.IsSharedMemoryOk ()) {
			
			allobjects.update_all ();

		}
		
	}
}
