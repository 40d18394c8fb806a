/*
 * Singleton camera with two modes. The static mode uses a fixture whose position and fov are
 * lerped between clamps by the saved "CameraZooming" value from 0 to 1. The dynamic mode follows
 * each LateUpdate: it eases x toward the ball and z toward 7 units behind the player, adds
 * optional shake, and clamps to bounds. Switching modes snaps the transform to the chosen fixture.
 * Awake sets the static mode and OnEnable then sets the dynamic one. Unity runs Awake before the
 * first OnEnable, so the camera ends up following.
 */
using UnityEngine;

public class LevelCamera : MonoBehaviour
{
	public static LevelCamera instance;

	public float minFov, maxFov;
	public Transform maxPositionClamp;
	public Transform minPositionClamp;

	public Transform ball;
	public Transform leftClamp, rigthClamp, backClamp, forwardClamp;

	public bool isShakeEnable;

	public LevelPlayer player;

	CameraFixtures staticCameraFixture;
	CameraFixtures dynamicCameraFixture;

	Vector3 startCameraPos;

	bool _isStaticCamera;

	public bool IsStaticCamera
	{
		get { 
			return _isStaticCamera; 
		}

		set { 
			_isStaticCamera = value;

			if(value)
			{
				// Rebuilds the stored static fixture from the current PlayerPrefs zoom.
				staticCameraFixture = GetStaticCameraFixture();
			}

			ChangeCameraView (_isStaticCamera); 
		}
	}

	void Awake ()
	{
		instance = this;
		startCameraPos = transform.position;
		SetCameraFixtures ();
		IsStaticCamera = true;
	}

	void OnEnable ()
	{
		instance = this;
		IsStaticCamera = false;
	}

	void LateUpdate ()
	{
		if (!IsStaticCamera) {
			Vector3 pos = transform.position;
			// y is reset from the start height every frame, so the shake's y offset never builds
			// up.
			pos.y = startCameraPos.y;
			// Lerp with Time.deltaTime closes that fraction of the gap per frame, about 1.7% at 60
			// fps.
			float x = Mathf.Lerp (pos.x, ball.position.x, Time.deltaTime);

			Vector3 euler = transform.eulerAngles;
			float z = Mathf.Lerp (transform.position.z, this.player.transform.position.z - 7f, Time.deltaTime);

			if (isShakeEnable) {
				// Shake turns itself off on game over or pause, but it still applies on that
				// frame.
				if (GameManager.instance.isGameOver || Time.timeScale == 0f) {
					isShakeEnable = false;
				}

				x = x + Random.Range (-0.3f, 0.3f);
				z = z + Random.Range (-0.1f, 0.1f);
				pos.y = pos.y + Random.Range (-0.1f, 0.1f);
			}

			z = Mathf.Clamp (z, backClamp.position.z, forwardClamp.position.z);
			// x is kept 1 unit inside the side clamps.
			x = Mathf.Clamp (x, leftClamp.position.x + 1f, rigthClamp.position.x - 1f);

			transform.position = new Vector3 (x, pos.y, z);
		}
	}

	public void ChangeCameraView (bool isStatic)
	{
		CameraFixtures cameraFixture;

		if (isStatic) {
			cameraFixture = GetStaticCameraFixture ();
		} else {
			cameraFixture = dynamicCameraFixture;
		}

		transform.position = cameraFixture.camPosition;
		transform.eulerAngles = cameraFixture.camRotation;
		transform.GetComponent<Camera> ().fieldOfView = cameraFixture.fov;
	}

	void SetCameraFixtures ()
	{
		dynamicCameraFixture = new CameraFixtures ();
		// The dynamic fixture is the transform the camera had in the scene at Awake.
		dynamicCameraFixture.camPosition = transform.position;
		dynamicCameraFixture.camRotation = transform.eulerAngles;
		dynamicCameraFixture.fov = transform.GetComponent<Camera> ().fieldOfView;

		staticCameraFixture = GetStaticCameraFixture ();
	}

	void SaveCameraFixture ()
	{
		PlayerPrefs.SetFloat ("CameraZPos", staticCameraFixture.camPosition.z);
		PlayerPrefs.SetFloat ("CameraFov", staticCameraFixture.fov);
	}

	CameraFixtures GetStaticCameraFixture ()
	{
		CameraFixtures cameraFixture;

		cameraFixture = new CameraFixtures ();
		// Position and fov are overwritten in both branches below; only the rotation is kept.
		cameraFixture.camPosition = new Vector3 (0, dynamicCameraFixture.camPosition.y, dynamicCameraFixture.camPosition.z);
		cameraFixture.fov = dynamicCameraFixture.fov;
		cameraFixture.camRotation = dynamicCameraFixture.camRotation;

		// A zoom of 0 gives maxPositionClamp and maxFov, and 1 gives minPositionClamp and minFov.
		// With no key, this call returns minPositionClamp with maxFov and stores 1, which later
		// calls read back.
		if (PlayerPrefs.HasKey ("CameraZooming")) {
			float zoom = PlayerPrefs.GetFloat ("CameraZooming");
			cameraFixture.camPosition = Vector3.Lerp (maxPositionClamp.position, minPositionClamp.position, zoom);
			cameraFixture.fov = Mathf.Lerp (maxFov, minFov, zoom);
		} else {
			cameraFixture.fov = maxFov;
			cameraFixture.camPosition = minPositionClamp.position;
			PlayerPrefs.SetFloat ("CameraZooming", 1);
		}

		return cameraFixture;
	}
}
