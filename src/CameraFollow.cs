/*
 * Each frame, eases the camera toward a point yOffset above its target and lets the mouse scroll
 * wheel zoom the main camera between minSize and maxSize.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float FollowSpeed = 2f;
    public float yOffset = 1f;
    private float zoomSpeed = 0.8f;
    public float minSize;
    public float maxSize;

    private Camera mainCamera;

    void Start()
    {
        mainCamera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newPostion = new Vector3(target.position.x, target.position.y + yOffset, -10f);
        // The factor FollowSpeed * deltaTime closes a share of the remaining gap each frame: 2 *
        // 0.016 ≈ 3% at 60 fps, so motion slows as it arrives.
        transform.position = Vector3.Slerp(transform.position, newPostion, FollowSpeed * Time.deltaTime);

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize - scroll * zoomSpeed, minSize, maxSize);

    }
}
