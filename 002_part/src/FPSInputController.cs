using System;
using UnityEngine;

    [System.Serializable]
    [AddComponentMenu("Character/FPS Input Controller")]
    [RequireComponent(typeof(CharacterMotor))]
    public class FPSInputController : MonoBehaviour
    {
        public virtual void Awake()
        {
            // RequireComponent makes Unity add a CharacterMotor alongside this script, so Update
            // uses motor without checking for null.
            motor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
        }
        
        public virtual void Update()
        {
            // Get the input vector from keyboard or analog stick
            var directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            
            // Skipping zero input avoids dividing by a zero length. Keyboard diagonals reach about
            // 1.41 and are capped to 1, and a stick pushed halfway yields 0.25.
            if (directionVector != Vector3.zero)
            {
                // Get the length of the directon vector and then normalize it
                // Dividing by the length is cheaper than normalizing when we already have the length anyway
                var directionLength = directionVector.magnitude;
                directionVector = directionVector / directionLength;
                
                // Make sure the length is no bigger than 1
                directionLength = Mathf.Min(1, directionLength);
                
                // Make the input vector more sensitive towards the extremes and less sensitive in the middle
                // This makes it easier to control slow speeds when using analog sticks
                directionLength = directionLength * directionLength;
                
                // Multiply the normalized direction vector by the modified length
                directionVector = directionVector * directionLength;
            }
            
            // Apply the direction to the CharacterMotor
            motor.inputMoveDirection = transform.rotation * directionVector;
            // Jump is held state, true every frame the button stays down.
            motor.inputJump = Input.GetButton("Jump");
        }
        
        private CharacterMotor motor;
    }
