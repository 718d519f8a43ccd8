using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elevator : MonoBehaviour
{

    [SerializeField] private float elevationSpeed = .1f; // The speed of the elevator
    [SerializeField] private float maxHeight = 5f; // max height of the elevator
    [SerializeField] private float mainHeight; // Initial position of the elevator

    [SerializeField] private Transform playerCheck; // GameObject that checks if player is on top of the elevator
    [SerializeField] private LayerMask playerLayer; // The player's layer

    private bool isElevating = false; // check if the elevator is on / off
    private Vector3 initialPosition; // The initial position in vector of the elevator

    public bool reverseElevator = false; // will elevator return back in y axis
    public bool reverseTimer = false; // is the elevator waiting at the top before returning
    public float standbyTime; // How long the elevator waits at the top before returning

    public GameObject EButton; // asset button

    private bool reversing = false;

    private void Start()
    {
        initialPosition = transform.position;
        // The base height is taken from the start position, replacing the inspector value.
        mainHeight = transform.position.y;
    }

    private void Update()
    {
        // The prompt shows only while the player is on the platform and the elevator is idle.
        if (isPlayer() && isElevating == false && reversing == false)
        {
            EButton.SetActive(true);
        }

        else
        {
            EButton.SetActive(false);
        }

        // E starts the elevator only while the player is on it. Once started, it keeps rising even
        // if the player steps off.
        if (Input.GetKeyDown(KeyCode.E))
        {
                if (isPlayer() == true)
                {
                    isElevating = true;
                }
        }

        // Stops at maxHeight above the start, possibly one frame's step past it.
        if (isElevating == true && transform.position.y < (initialPosition.y + maxHeight))
        {
            transform.Translate(Vector3.up * elevationSpeed * Time.deltaTime);
        }

        // This holds on every frame spent at the top, so a coroutine starts on each of those
        // frames. The first one to finish sets reversing.
        if (mainHeight + maxHeight <= transform.position.y && reverseElevator == true)
        {
            reverseTimer = true;
            StartCoroutine(ReverseElevator());
        }

        // Descends until it is back at the base height. Then reversing clears, and E can start it
        // again.
        if (transform.position.y > mainHeight && reversing == true)
        {
            reverseTimer = false;
            isElevating = false; // Reset Elevating to false
            transform.Translate(Vector3.down * elevationSpeed * Time.deltaTime); // Go back to the start
        }
        else
        {
            reversing = false;
        }
    }

    private bool isPlayer() //if there's a collider in the circle around the player check, return true
    {
        // Radius 0.2 around playerCheck. Only colliders on playerLayer count.
        return Physics2D.OverlapCircle(playerCheck.position, .2f, playerLayer);
    }

    private IEnumerator ReverseElevator()
    {
        yield return new WaitForSeconds(standbyTime); // Start returning after the standby time ends
        reversing = true;
    }
}
