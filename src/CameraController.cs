/*
 * Singleton controller for a Cinemachine virtual camera and the main camera during talks and
 * theater views. Awake registers Instance, finds the "player" object and disables the virtual
 * camera until StickToPlayer, MoveToTheater or SwitchMainCameraState turns it on. Angle changes
 * resolve a position and a look target, treating objects named "player" or containing "stager" as
 * characters whose "talkCamPos" and "talkCamLookAt" children are used instead. The Transform
 * overloads run a coroutine that, unless a direct cut is requested, starts a ScreenFading fade and
 * moves the camera only at its midpoint.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so if several controllers exist the last one to wake wins.
    /// </summary>
    public static CameraController Instance { get; private set; }

    public Camera mainCamera;

    [SerializeField] private CinemachineVirtualCamera cinemachineCamera;

    [SerializeField] private Transform theaterCamPosTransform;
    [SerializeField] private Transform theaterCamTargetTransform;

    /// <summary>
    /// False while the coroutine waits for the fade midpoint and true once the camera is moved, so
    /// other code can poll for the cut.
    /// </summary>
    public bool cameraAngleChanged;

    private GameObject playerAvatar;

    private bool theaterMode;

    [SerializeField] private Transform theaterBackground;

    [SerializeField] private float minY;

    [SerializeField] private float maxY;

    private void Awake()
    {
        Instance = this;

        // If no active object named "player" exists this is null, and StickToPlayer and StartTalk
        // then throw.
        playerAvatar = GameObject.Find("player");

        cinemachineCamera.gameObject.SetActive(false);

    }

    private void Update()
    {
        
    }

    private float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    public void SwitchMainCameraState(bool newState_)
    {
        cinemachineCamera.gameObject.SetActive(newState_);
    }

    public void StickToPlayer()
    {
        cinemachineCamera.gameObject.SetActive(true);

        // Transform.Find returns null for a missing child, so an avatar without "playerCamPos" or
        // "talkCamLookAt" throws here.
        cinemachineCamera.transform.position = playerAvatar.transform.Find("playerCamPos").transform.position;
        cinemachineCamera.Follow = playerAvatar.transform.Find("playerCamPos").transform;
        cinemachineCamera.LookAt = playerAvatar.transform.Find("talkCamLookAt").transform;

        theaterMode = false;
    }

    public void StartTalk(string interlocutor_)
    {
        // Moves the main Camera, not the virtual one; LookAt sets the rotation once, so the view
        // does not track the interlocutor afterwards.
        mainCamera.transform.position = playerAvatar.transform.Find("talkCamPos").transform.position;
        mainCamera.transform.LookAt(GameObject.Find(interlocutor_).transform.Find("talkCamLookAt").transform.position);
    }

    public void StopTalk()
    {
        StickToPlayer();
    }

    public void ChangeCameraAngle(string camPosName_, string targetName_)
    {
        Debug.LogFormat("Changing camera angle : {0} {1}...", camPosName_, targetName_);

        // Cleared first so a plain position object is not pulled back toward the previous follow
        // target.
        cinemachineCamera.Follow = null;

        // A missing position object only logs a warning; Follow stays null and the target is still
        // resolved below.
        if (GameObject.Find(camPosName_))
        {
            // Handle player character angle
            if (camPosName_ == "player" || camPosName_.Contains("stager"))
            {
                cinemachineCamera.Follow = GameObject.Find(camPosName_).transform.Find("talkCamPos").transform;
                cinemachineCamera.transform.position = GameObject.Find(camPosName_).transform.Find("talkCamPos").transform.position;
            }
            else
            {
                // Non-character objects give a fixed shot: the position is copied once and nothing
                // is followed.
                cinemachineCamera.transform.position = GameObject.Find(camPosName_).transform.position;
            }
        }
        else
        {
            Debug.LogWarningFormat("Missing camera angle {0}...", camPosName_);
        }

        if (GameObject.Find(targetName_))
        {
            // Handle player character angle
            if (targetName_.Contains("stager") || targetName_ == "player")
            {
                // If a character has no "talkCamLookAt" child, LookAt keeps its previous value.
                if (GameObject.Find(targetName_).transform.Find("talkCamLookAt"))
                {
                    cinemachineCamera.LookAt = GameObject.Find(targetName_).transform.Find("talkCamLookAt").transform;
                }
                else
                {
                    Debug.LogWarningFormat("Missing stager camera target {0}...", targetName_);
                }
            }
            else
            {
                cinemachineCamera.LookAt = GameObject.Find(targetName_).transform;
            }
        }
        else
        {
            Debug.LogWarningFormat("Missing camera target {0}...", targetName_);
        }
    }

    public void ChangeCameraAngle(Transform camPos_, Transform target_)
    {
        // Without the flag the change always fades rather than cutting directly.
        StartCoroutine(CHANGECAMERAANGLE(camPos_, target_, false));
    }

    public void ChangeCameraAngle(Transform camPos_, Transform target_, bool directCut_)
    {
        StartCoroutine(CHANGECAMERAANGLE(camPos_, target_, directCut_));
    }

    private IEnumerator CHANGECAMERAANGLE(Transform camPos_, Transform target_, bool directCut_)
    {
        // Reading name throws before anything else when either transform is null.
        Debug.LogFormat("Changing camera angle : {0} {1}...", camPos_.name, target_.name);

        if (!directCut_) ScreenFading.Instance.StartFade();

        cinemachineCamera.Follow = null;

        // Reset so pollers see true only once this change has reached its midpoint.
        cameraAngleChanged = false;

        // Polled every frame; if midTransition never becomes true the camera never moves. With a
        // direct cut there is no yield, so the whole body runs at once inside StartCoroutine.
        if (!directCut_) yield return new WaitUntil (() => ScreenFading.Instance.midTransition == true);
        
        cameraAngleChanged = true;
        
        // Handle player character angle
        if (camPos_.name == "player" || camPos_.name.Contains("stager"))
        {
            cinemachineCamera.Follow = camPos_.Find("talkCamPos").transform;
            cinemachineCamera.transform.position = camPos_.Find("talkCamPos").transform.position;
        }
        else
        {
            cinemachineCamera.transform.position = camPos_.position;
        }
        
        // Handle player character angle
        if (target_.name.Contains("stager") || target_.name == "player")
        {
            if (target_.Find("talkCamLookAt"))
            {
                cinemachineCamera.LookAt = target_.Find("talkCamLookAt").transform;
            }
            else
            {
                Debug.LogWarningFormat("Missing stager camera target {0}...", target_.name);
            }
        }
        else
        {
            cinemachineCamera.LookAt = target_;
        }
    }

    public void MoveToTheater()
    {
        cinemachineCamera.gameObject.SetActive(true);

        // The position is copied before Follow is set, so the camera starts on the theater point
        // instead of easing toward it.
        cinemachineCamera.transform.position = theaterCamPosTransform.position;
        cinemachineCamera.Follow = theaterCamPosTransform;
        cinemachineCamera.LookAt = theaterCamTargetTransform;
    }
}
