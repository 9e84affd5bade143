/*
 * Moves an object in local space from where it stands to a target over a set duration.
 * Enable(true, ...) records the start position, target and duration, and Update interpolates
 * between them until the time runs out. Enable(false, ...) stops the motion wherever the object
 * is.
 */
using UnityEngine;

public class ScPanelTransitionEffect : MonoBehaviour {

    float Speed;
    public float MoveDuration;
    float EnableTime;
    bool En;
    public Vector3 TargetPos;
    public Vector3 MoveDir;
    public Vector3 InitPos;
    bool FinalActivity;

	// Use this for initialization
	void Start () {
        En = false;
	}

    public void Enable(bool _en, bool final_activity, Vector3 target_pos, float duration) {
        En = _en;
        if (En) {
            EnableTime = Time.time;
            TargetPos = target_pos;
            MoveDuration = duration;
            MoveDir = target_pos - this.gameObject.transform.localPosition;
            Speed = MoveDir.magnitude / MoveDuration;
            MoveDir.Normalize(); 
            FinalActivity = final_activity;
            InitPos = this.gameObject.transform.localPosition;
        }
    }
	// Update is called once per frame
	void Update () {
        if (En) {
            float elapsed = Time.time - EnableTime;        
            // Lerp clamps its fraction to 1, so a frame that arrives after the duration lands
            // exactly on the target before En is cleared. For example, duration 2 with 0.5 s
            // elapsed places the object a quarter of the way along.
            Vector3 cur_pos = Vector3.Lerp(InitPos, TargetPos, elapsed/MoveDuration);
            this.gameObject.transform.localPosition = cur_pos;        
            
            if (elapsed > MoveDuration) {
                En = false;
            }
        }
	}
}
