/*
 * Ties this object to the scene object named "PlayerBall" through its SpringJoint2D on wake.
 * SetDistance sets the joint's rest distance to the current gap between the two and logs it.
 */
using UnityEngine;

public class SpringJointedPlayer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        FindBuddy();
	}

    void FindBuddy()
    {
        SpringJoint2D joint = GetComponent<SpringJoint2D>();
        // GameObject.Find looks only at active objects, so PlayerBall must be active when this
        // object wakes.
        Rigidbody2D ballBody = GameObject.Find("PlayerBall").GetComponent<Rigidbody2D>();
        joint.connectedBody = ballBody;
    }

    public void SetDistance()
    {
        SpringJoint2D joint = GetComponent<SpringJoint2D>();
        // The assignment inside the log sets the joint's distance to the current gap, so the
        // spring holds the present spacing.
        Debug.Log((joint.distance=Vector3.Distance(joint.connectedBody.transform.position, this.transform.position)) + " : " + joint.distance);
    }
}
