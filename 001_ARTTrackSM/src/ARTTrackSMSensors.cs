/*
 * Drives a GameObject's transform from one tracked device each physics step. FixedUpdate checks
 * shared memory through allobjects_interface.allobjects and picks the head body, flystick 1 or
 * flystick 2 by exact mask value. It reads that device's raw position and Euler angles, keeping
 * the previous position to form a per-step delta. peripheral_to_rv maps the position into scene
 * space with RealToRV, then glu_gameobject writes position and rotation to the transform. Flystick
 * steps also store the latest event for IsGachettePressed and IsButtonRightPressed.
 */
using UnityEngine;
using ARTTrackSM;

public class ARTTrackSMSensors : MonoBehaviour
{
    /// <summary>
    /// MultiplyVector uses only the upper-left 3x3 part, so any translation in this matrix is
    /// ignored. For example, a diagonal of 0.001 turns a raw (1200, 0, 500) in mm into (1.2, 0,
    /// 0.5).
    /// </summary>
    public Matrix4x4 RealToRV = Matrix4x4.identity;
    public bool GluToGameObject = false;
    /// <summary>
    /// When true, rv_position grows by RealToRV applied to each step's raw delta, instead of
    /// mapping the raw position directly.
    /// </summary>
    public bool ISDELTA = false;
    public bool DEBUG = false;
    /// <summary>
    /// Bit flags whose combined members are ORs of single bits. ALL_BODY 0x2001 is HEAD|BODY2,
    /// ALL_FLYSTICKS 0x0006 is FLYSTICK1|FLYSTICK2, and ALL_MARKERS 0x1FF8 covers MARKER_1 (0x0008)
    /// through MARKER_10 (0x1000).
    /// </summary>
    public enum ARTTrackObjectMask
    { NONE   = 0x0000,
      HEAD   = 0x0001,
      FLYSTICK1  = 0x0002,
      FLYSTICK2  = 0x0004,
      MARKER_1   = 0x0008,
      MARKER_2   = 0x0010,
      MARKER_3   = 0x0020,
      MARKER_4   = 0x0040,
      MARKER_5   = 0x0080,
      MARKER_6   = 0x0100,
      MARKER_7   = 0x0200,
      MARKER_8   = 0x0400,
      MARKER_9   = 0x0800,
      MARKER_10  = 0x1000,
      BODY2  = 0x2000,
      ALL_BODY     = 0x2001,
      ALL_FLYSTICKS            = 0x0006,
      HEAD_AND_FLYSTICK1       = 0x0003,
      HEAD_AND_FLYSTICK2       = 0x0005,
      ALL_MARKERS              = 0x1FF8,
      ALL    = 0xFFFF
    }

    /// <summary>
    /// FixedUpdate compares this with ==, so only HEAD, FLYSTICK1 or FLYSTICK2 on its own can drive
    /// the transform. The default ALL, or any combination, makes the first step with gluing enabled
    /// log an error and clear GluToGameObject.
    /// </summary>
    public ARTTrackObjectMask mask = ARTTrackObjectMask.ALL;
    /// <summary>
    /// old_raw_position starts at zero, so the first delta equals the whole first raw position.
    /// </summary>
    private Vector3 raw_position, old_raw_position, delta_raw_position;
    private Vector3 raw_euler_angles;
    private Vector3 rv_position, old_rv_position, rv_delta_position;
    private Quaternion rv_quaternion;
    private Vector3 rv_euler_angles;
    /// <summary>
    /// Written only in the flystick branches; under HEAD it keeps its default value.
    /// </summary>
    private ARTTrackEventCategory raw_event;
    public ARTTrackSMInterface allobjects_interface;
    public void WriteRawPositionToConsole(Vector3 vector3D)
    {
        Debug.Log("raw pos (mm) [" + vector3D[0] + "," + vector3D[1] + "," + vector3D[2] + "]");
    }
    public void WriteRawEulerAnglesToConsole(Vector3 vector3D)
    {
        Debug.Log("raw Euler angles (deg) [" + vector3D[0] + "," + vector3D[1] + "," + vector3D[2] + "]");
    }
    public void WriteRawEventToConsole(string re)
    {
        Debug.Log("raw event: " + re);
    }
    public void WriteRvPositionToConsole(Vector3 vector3D)
    {// position filtered for RV
        Debug.Log("rv pos [" + vector3D[0] + "," + vector3D[1] + "," + vector3D[2] + "]");
    }
    public void WriteRvEulerAnglesToConsole(Vector3 vector3D)
    {
        Debug.Log("rv Euler angles (deg) [" + vector3D[0] + "," + vector3D[1] + "," + vector3D[2] + "]");
    }
    public void peripheral_to_rv()
    {
        if (DEBUG)
        {
            WriteRawPositionToConsole(raw_position);
            WriteRawEulerAnglesToConsole(raw_euler_angles);
        }
        if (!ISDELTA)
        {
            old_rv_position = rv_position;
            // Absolute mode replaces the position with the mapped raw position each step.
            rv_position = RealToRV.MultiplyVector(raw_position);
        }
        else
        {
            old_rv_position = rv_position;
            // Worked example with an identity RealToRV: starting at (0,0,0), a delta of (5,0,0)
            // gives (5,0,0), and a next delta of (3,0,0) gives (8,0,0).
            rv_position = (old_rv_position + RealToRV.MultiplyVector(delta_raw_position));
        }
        // Orientation does not pass through RealToRV; the raw Euler angles are used as they are.
        rv_euler_angles = raw_euler_angles;
        // Assigning eulerAngles replaces the whole quaternion. The all-zero quaternion from Start
        // therefore never reaches the transform, because glu_gameobject runs after this.
        rv_quaternion.eulerAngles = rv_euler_angles;
        if (DEBUG)
        {
            Debug.Log("RV: ");
            WriteRvPositionToConsole(rv_position);
            WriteRvEulerAnglesToConsole(rv_euler_angles);
        }
    }
    /// <summary>
    /// Must follow peripheral_to_rv in the same step, since it writes whatever rv_position and
    /// rv_quaternion hold. Both values are set in world space.
    /// </summary>
    public void glu_gameobject()
    {
        // https://gamedev.stackexchange.com/questions/169307/how-do-you-assign-a-position-value-to-a-game-object
        transform.position = rv_position;
        transform.rotation = rv_quaternion;
    }
    /// <summary>
    /// Tests mask bits with AND, so any overlap counts; for example, HEAD_AND_FLYSTICK1 matches
    /// both the body and the flystick checks. It only logs counts, and only under DEBUG.
    /// </summary>
    public void update_all()
    {// see read_smpn_vrpn_USER
        if (( (int) mask & (int) (ARTTrackObjectMask.ALL_MARKERS))>0)
        {
            if (DEBUG) Debug.Log("-- Marker(s) " + allobjects_interface.allobjects.get_nmarker() + " found");
        }
        if (((int)mask & (int)(ARTTrackObjectMask.ALL_BODY)) > 0)
        {
            if (DEBUG) Debug.Log("-- Body " + allobjects_interface.allobjects.get_nbody() + " found");
        }
        if (((int)mask & (int)(ARTTrackObjectMask.ALL_FLYSTICKS)) > 0)
        {
            if (DEBUG) Debug.Log("-- Flystick(s) " + allobjects_interface.allobjects.get_nflystick() + " found");
        }
    }
    // See Start and Awake: https://docs.unity3d.com/ScriptReference/MonoBehaviour.html
    void Awake()
    {
    }

    void Start()
    {
        raw_position = new Vector3();
        old_raw_position = new Vector3();
        delta_raw_position = new Vector3();
        raw_euler_angles = new Vector3();
        rv_position = new Vector3();
        old_rv_position = new Vector3();
        rv_euler_angles = new Vector3();
        rv_quaternion = new Quaternion();
    }

    void FixedUpdate()
    {
        // Nothing is read or moved while shared memory is not ok. allobjects_interface must be
        // assigned, or this access throws NullReferenceException.
        if (allobjects_interface.allobjects.IsSharedMemoryOk())
        {
            if (GluToGameObject)
            {
                // Head tracking reads body index 0.
                if (mask == ARTTrackObjectMask.HEAD)
                {
                    if (DEBUG) Debug.Log("Head Tracker: frame id=" + NativeMethods.get_frame_id());
                    old_raw_position = raw_position;
                    raw_position = allobjects_interface.allobjects.get_body_raw_position(0);

                    delta_raw_position = raw_position - old_raw_position;
                    raw_euler_angles = allobjects_interface.allobjects.get_body_raw_euler_angles(0);
                    peripheral_to_rv();
                    glu_gameobject();
                }
                else if (mask == ARTTrackObjectMask.FLYSTICK1)
                {
                    if (DEBUG) Debug.Log("Hand Tracker: ");
                    old_raw_position = raw_position;
                    raw_position = allobjects_interface.allobjects.get_flystick1_raw_position();
                    delta_raw_position = raw_position - old_raw_position;
                    raw_euler_angles = allobjects_interface.allobjects.get_flystick1_raw_euler_angles();
                    raw_event = allobjects_interface.allobjects.get_flystick1_raw_event();
                    peripheral_to_rv();
                    if (DEBUG) WriteRawEventToConsole(allobjects_interface.allobjects.get_flystick1_raw_event_text());
                    glu_gameobject();
                }
                else if (mask == ARTTrackObjectMask.FLYSTICK2)
                {
                    if (DEBUG) Debug.Log("Hand Tracker: ");
                    old_raw_position = raw_position;
                    raw_position = allobjects_interface.allobjects.get_flystick2_raw_position();
                    delta_raw_position = raw_position - old_raw_position;
                    raw_euler_angles = allobjects_interface.allobjects.get_flystick2_raw_euler_angles();
                    raw_event = allobjects_interface.allobjects.get_flystick2_raw_event();
                    peripheral_to_rv();
                    if (DEBUG) WriteRawEventToConsole(allobjects_interface.allobjects.get_flystick2_raw_event_text());
                    glu_gameobject();
                }
                else
                {
                    // Clearing the flag stops this message from repeating every step; gluing stays
                    // off until the flag is set again.
                    Debug.Log("Cannot Glu GameObject to RV peripheral!!! See mask.");
                    GluToGameObject = false;
                }
            }
            // The delta changes only in the gluing branches, so without gluing this logs a stale
            // value.
            if (DEBUG && ISDELTA) Debug.Log("Delta_raw_position=[" + delta_raw_position.x + "," + delta_raw_position.y + "," + delta_raw_position.z + "]");
        }
    }
    /// <summary>
    /// True when the last flystick step stored either the pressed or the down event; the
    /// non-short-circuit | gives the same result as || here.
    /// </summary>
    public bool IsGachettePressed()
    {
        return (((raw_event == ARTTrackEventCategory.gachette_pressed)) | ((raw_event == ARTTrackEventCategory.gachette_down)));
    }

    /// <summary>
    /// Uses the same pressed-or-down rule for the right button.
    /// </summary>
    public bool IsButtonRightPressed()
    {
        return ((raw_event == ARTTrackEventCategory.button_right_pressed) | (raw_event == ARTTrackEventCategory.button_right_down));
    }
}
