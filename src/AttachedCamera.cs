using UnityEngine;

/// <summary>
/// The main camera: the opening zoom to the title view, following the body's height during a
/// round, a shake on hard bounces and the pan back down to the lawn when the round ends.
/// </summary>
public class AttachedCamera : MonoBehaviour
{
    // True plays the opening zoom and the title screen; false (a restart) starts the round at once.
    public static bool startGame = true;

    public float openingSize = 8f;
    public float titleSize = 4f;
    public float playSize = 4.5f;
    public float lawnY = 1.8f;
    float zoomTime = 1.5f;
    float shakeTime = 0.3f;
    float shakeAmount = 0.15f;
    float panSpeed = 3f;

    Camera cam;
    GameManager gm;
    Transform body;
    float zoomFromSize;
    float zoomToSize;
    float curZoomTime;
    bool zoomingToPlay;
    bool following;
    bool panning;
    float curShakeTime;
    float shakeOffset;

    void Start()
    {
        cam = GetComponent<Camera>();
        gm = FindObjectOfType<GameManager>();
        body = FindObjectOfType<Trump>().transform;

        if (startGame) {
            cam.orthographicSize = openingSize;
            Zoom(titleSize);
        } else {
            StartFollowingPlayer();
        }
    }

    public void StartFollowingPlayer()
    {
        following = true;
        zoomingToPlay = true;
        Zoom(playSize);
    }

    public void StartShake()
    {
        curShakeTime = shakeTime;
    }

    public void EndGameInit()
    {
        following = false;
    }

    public void StartPanningEndGame()
    {
        panning = true;
    }

    void Zoom(float size)
    {
        zoomFromSize = cam.orthographicSize;
        zoomToSize = size;
        curZoomTime = zoomTime;
    }

    void Update()
    {
        if (curZoomTime > 0f) {
            curZoomTime -= Time.deltaTime;
            cam.orthographicSize = Mathf.Lerp(zoomToSize, zoomFromSize, curZoomTime / zoomTime);
            if (curZoomTime <= 0f) {
                if (zoomingToPlay) {
                    gm.CameraCompletedStartZoom();
                } else {
                    gm.StartShowingUI();
                }
            }
        }

        Vector3 pos = transform.position;
        if (following) {
            pos.y = Mathf.Max(lawnY, body.position.y);
        }
        if (panning) {
            pos.y = Mathf.Lerp(pos.y, lawnY, panSpeed * Time.deltaTime);
        }

        // The shake swings the camera sideways, shrinking to nothing over shakeTime.
        float offset = 0f;
        if (curShakeTime > 0f) {
            curShakeTime -= Time.deltaTime;
            offset = Mathf.Sin(curShakeTime * 80f) * shakeAmount * Mathf.Max(0f, curShakeTime) / shakeTime;
        }
        pos.x += offset - shakeOffset;
        shakeOffset = offset;
        transform.position = pos;
    }
}
