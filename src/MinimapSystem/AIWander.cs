using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MinimapSystem
{
    /// <summary>
    /// Ensures that the CharacterController fetched in Awake is always present.
    /// </summary>
    [RequireComponent(typeof(CharacterController))]
    public class AIWander : MonoBehaviour
    {
        CharacterController controller;

        public float speed = 5.0f;
        public float directionChangeInterval = 1f;
        public float maxHeadingChange = 30f;

        float heading;
        Vector3 targetRotation;

        //---------------------------------------------------
        // Functions: Monobehaviour
        //
        void Awake()
        {
            controller = GetComponent<CharacterController>();

            // The integer overload excludes the maximum, so the starting heading is a whole degree
            // from 0 to 359.
            heading = Random.Range(0, 360);
            transform.eulerAngles = new Vector3(0, heading, 0);

            StartCoroutine(NewHeading());
        }

        void Update()
        {
            // Eases toward the latest target heading every frame. SimpleMove ignores the y of the
            // velocity and applies gravity itself.
            transform.eulerAngles = Vector3.Slerp(transform.eulerAngles, targetRotation, Time.deltaTime * directionChangeInterval);
            var forward = transform.TransformDirection(Vector3.forward);
            controller.SimpleMove(forward * speed);
        }

        //---------------------------------------------------
        // Methods: IEnumerator
        //
        IEnumerator NewHeading()
        {
            // Runs for as long as the object lives, picking a new target heading every
            // directionChangeInterval seconds.
            while (true)
            {
                NewHeadingRoutine();
                yield return new WaitForSeconds(directionChangeInterval);
            }
        }

        //---------------------------------------------------
        // Functions: Private
        //
        void NewHeadingRoutine()
        {
            // The new heading lies within maxHeadingChange of the current yaw, kept within 0 to 360
            // as the yaw reads back, so the blend in Update never turns the long way round. For
            // example, yaw 350 with 30 gives 320 to 360.
            var floor = Mathf.Clamp(transform.eulerAngles.y - maxHeadingChange, 0, 360);
            var ceil = Mathf.Clamp(transform.eulerAngles.y + maxHeadingChange, 0, 360);
            heading = Random.Range(floor, ceil);
            targetRotation = new Vector3(0, heading, 0);
        }
    }

}
