// Stand-in for Unity's Standard Assets CharacterMotor (the first-person character controller
// script): it keeps the input that FPSInputController hands it; nothing moves.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump;
}
