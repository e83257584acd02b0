/*
 * Turns raw touch and mouse input into per-frame click, press and release flags, and drives an
 * orthographic main camera: pinch and wheel zoom, drag and screen-edge panning, and clamping to
 * world bounds. Update clears every per-frame flag, handles zoom and reads the NGUI touch
 * position; UpdateMouse then sets the flags from Unity's touch or mouse state. The flags stay
 * readable until the next Update clears them. Click queries raycast through two cameras and cache
 * their result for the rest of the frame. WorldResetValue loads the world bounds and the
 * screen-to-world ratio that the pan, clamp and position conversions rely on.
 */
using UnityEngine;
public class InputManager : MonoBehaviour 
{

    /// <summary>
    /// Sentinel stored in the x of a previous position or distance to mean "no previous sample", so
    /// the first sample after a gap records a position without producing a jump in the delta.
    /// </summary>
    public const float invalidPosition = -10000.0f;

	private static InputManager s_instance = null;
	/// <summary>
	/// Lazy singleton lookup: it searches the scene once, caches the result, and logs only in
	/// DEV_CLIENT builds when no instance exists, returning null in that case.
	/// </summary>
	public static InputManager instance{
		get {
			if(s_instance == null) {
				s_instance = FindObjectOfType(typeof(InputManager)) as InputManager;
				if (s_instance == null && BuildVersion.ISVERSION( BuildVersion.SERVICE_MODE.DEV_CLIENT ) )
					Debug.Log("Fail to get Manager Instance");
            }
            
			return s_instance;
		}
	}

	void OnApplicationQuit () 
	{
		// Drops the cached reference so the getter searches again instead of handing out the
		// cached one during shutdown.
		s_instance = null;
	}

    private bool clickDown = false;
    private bool clickUp = false;
    /// <summary>
    /// Last sampled pointer position; its x is set to invalidPosition whenever the button or touch
    /// is not held.
    /// </summary>
    public Vector2 oldMousePosition;
    /// <summary>
    /// Pointer movement since the previous sample, in screen pixels; it keeps its last value while
    /// the pointer is still, until a new movement overwrites it.
    /// </summary>
    private Vector2 touchDeltaPosition;
    private Vector2 currentPosition;
    
    /// <summary>
    /// World-space camera limits for the current world, filled by WorldResetValue; they are 0 until
    /// that runs.
    /// </summary>
    private float viewMinXPos;
    private float viewMaxXPos;
    private float viewMinYPos;
    private float viewMaxYPos;

    private GameObject clickDownObject;
    private GameObject clickUpObject;
    private bool clickCheckDown = false;
    private bool clickCheckUp = false;
    
    private bool pressCheck = false;
    private bool releaseCheck = false;

    private Vector2 clickDownPosition;

    /// <summary>
    /// Set by SetIconPress and cleared when a touch or the left mouse button is released or the
    /// touch is cancelled.
    /// </summary>
    private bool clickDownIcon = false;
    private bool clickCameraMove = false;

    public float currentCameraScale = 1.0f;

    /// <summary>
    /// World units per screen pixel, recomputed by WorldResetValue; it starts at 1.
    /// </summary>
    private float worldTranceformRatio = 1.0f;

    /// <summary>
    /// Finger distance from the previous pinch frame, or invalidPosition when fewer than two
    /// fingers were down.
    /// </summary>
    private float oldTouchDistance = InputManager.invalidPosition;

	void Awake () 
	{
		// Keeps this manager across scene loads, so the cached singleton stays valid after a scene
		// change.
		DontDestroyOnLoad(this);
    }


    // Use this for initialization
    void Start () 
    {
        // The starting camera scale comes from game float data and is applied as the camera's
        // orthographic size.
        currentCameraScale = DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_SCALE_START);

        Camera.main.orthographicSize = currentCameraScale;
	}
	

	// Update is called once per frame
	void Update () 
    {
        // Every per-frame flag and cached raycast result is cleared here, so anything UpdateMouse
        // sets can be read only until the next Update.
        clickUpObject = null;
        clickDownObject = null;
        clickCheckDown = false;
        clickCheckUp = false;

        pressCheck = false;
        releaseCheck = false;

        clickDown = false;
        clickUp = false;
        
        // While a full-screen panel is open, no zoom or pointer tracking happens and every flag
        // stays cleared for this frame.
        if( UIManagerScript.instance.HaveFullScreenPanel() == true )
        {
            return;
        }
        ScaleCameraCheck();

		if (Input.GetMouseButton( 0 ))
		{
            // A delta is only taken when a previous sample exists; otherwise the first frame of a
            // press would measure from the sentinel.
            if (UICamera.currentTouch != null && oldMousePosition.x > invalidPosition)
            {
                touchDeltaPosition = UICamera.currentTouch.pos - oldMousePosition;	                
            }
            if (UICamera.currentTouch != null)
            {
                oldMousePosition = UICamera.currentTouch.pos;
                currentPosition = UICamera.currentTouch.pos;
            }
            pressCheck = true;
		}
        else
        {
            // Marking the previous position invalid on release makes the next press start a new
            // drag instead of jumping from the old spot.
            oldMousePosition.x = InputManager.invalidPosition;
        }
    }

    public bool IsClickDown()
    {
        return clickDown;
    }

    public bool IsClickUp()
    {
        // A release counts as a click only if the pointer ended within 30 pixels of where it went
        // down; for example, down at (100,100) and up at (120,115) is 25 pixels apart and passes.
        if(clickUp == true && Vector2.Distance(clickDownPosition, currentPosition) < 30)
        {
            return true;
        }
        return false;
    }

    public bool IsRelease()
    {
        return releaseCheck;
    }
    
    public bool IsPressed()
    {
        return pressCheck;
    }

    public void SetIconPress()
    {
        clickDownIcon = true;
    }

    public void UpdateMouse()
    {

        // Two or more fingers are left to the pinch zoom in ScaleCameraCheck; no click or drag
        // flags are set for them.
        if (Input.touchCount > 1)
        {
            return;
        }

        if (Input.touchCount > 0)
        {

            Touch currentTouch = Input.GetTouch(0);
            // A new touch records where it went down, which IsClickUp measures against.
            if (currentTouch.phase == TouchPhase.Began)
            {   
                clickDown = true;
                clickDownPosition = currentTouch.position;

                pressCheck = true;

                clickCameraMove = true;

                if(clickDownIcon == true)
                {

                    clickCameraMove = true;
                }

            }
            else if (currentTouch.phase == TouchPhase.Moved)
            {
                Vector2 v = currentTouch.position;

                // Same delta rule as in Update: the first move after a gap only records the
                // position.
                if (oldMousePosition.x > invalidPosition)
                {
                    touchDeltaPosition = v - oldMousePosition;
                }
                oldMousePosition = v;
                currentPosition = v;
                
                pressCheck = true;
            }
            else if (currentTouch.phase == TouchPhase.Ended)
            {
                // Release sets both clickUp and releaseCheck; IsClickUp still applies its distance
                // test on top of this.
                clickUp = true;
                releaseCheck = true;

                clickDownIcon = false;
            }
            else if(currentTouch.phase == TouchPhase.Canceled)
            {
                clickDownIcon = false;
            }
            else if (currentTouch.phase == TouchPhase.Stationary)
            {
                pressCheck = true;
            }
            else
            {
                oldMousePosition.x = InputManager.invalidPosition;
            }

            // After any phase the first touch's position becomes the current position used by
            // raycasts and border panning.
            currentPosition = currentTouch.position;
        }
        else
        {
            // Mouse input is read only when no touch is active and the game is not running as a
            // phone player.
            if (GameManager.IsPhonePlayer() == false)
            {
                // GetKeyDown with Mouse0 is true only on the frame the left button goes down,
                // giving a single click-down edge.
                if(Input.GetKeyDown(KeyCode.Mouse0))
                {
                    clickDown = true;
                    clickDownPosition = Input.mousePosition;


                    clickCameraMove = true;

                    if (clickDownIcon == true)
                    {
                        clickCameraMove = true;
                    }
                }

                if (Input.GetKeyUp(KeyCode.Mouse0))
                {
                    clickUp = true;
                    releaseCheck = true;

                    clickDownIcon = false;
                }

				// While the button is held the mouse position is tracked exactly like a moving
				// touch.
				if (Input.GetMouseButton( 0 ))
				{
					Vector2 v = new Vector2();
					v.x = Input.mousePosition.x;
					v.y = Input.mousePosition.y;
					
					if (oldMousePosition.x > invalidPosition)
					{
						touchDeltaPosition = v - oldMousePosition;
					}
					oldMousePosition = v;
					currentPosition = v;
					
					pressCheck = true;
				}
                else
                {
                    oldMousePosition.x = InputManager.invalidPosition;
                }
            }
            else
            {
                oldMousePosition.x = InputManager.invalidPosition;
            }
        }
    }

    public void WorldResetValue()
    {
        oldMousePosition.x = InputManager.invalidPosition;
        T_World worldData = DataEnum.GetData(SceneManager.instance.worldManager.enumWorld);
        // Example: a speed of 0.01 with a target height of 720 on a 1440-pixel screen gives 0.01 ×
        // 720 / 1440 = 0.005 world units per pixel; the height check avoids dividing by zero.
        worldTranceformRatio = DataEnum.GetFloat(T_GAMEFLOATDATA.MOUSE_WORLD_SPEED);
        if (Screen.height != 0)
        {
            worldTranceformRatio = worldTranceformRatio * ((float)GameManager.TargetResolutionY) / ((float)Screen.height);
        }
        // Bounds come from the data of the world currently loaded in the scene's world manager.
        viewMinXPos = worldData.CameraMinXPos;
        viewMaxXPos = worldData.CameraMaxXPos;
        viewMinYPos = worldData.CameraMinYPos;
        viewMaxYPos = worldData.CameraMaxYPos;
        
    }

    public bool GetMoveValue(ref Vector2 moveDelta)
    {
        // No NGUI touch movement this frame means there is nothing to convert, and moveDelta is
        // left untouched.
        if(UICamera.currentTouch.delta.x == 0 && 
            UICamera.currentTouch.delta.y == 0)
        {
            return false;
        }

        // The ratio grows with zoom: a viewport fullSize of 0.33 gives a factor of 1, so r is 2 ×
        // worldTranceformRatio, while 0.11 gives a third of that.
        float r = worldTranceformRatio * (Camera.main.GetComponent<UIViewport>().fullSize / 0.33f) * 2.0f;

        // The delta is negated so the world moves opposite to the finger's movement.
        moveDelta.x = -UICamera.currentTouch.delta.x * r;
        moveDelta.y = -UICamera.currentTouch.delta.y * r;

        return true;
    }

    private void MoveCameraCheck()
    {
        if(SceneManager.instance.worldManager == null)
        {
            return;
        }

        // Panning is skipped unless a press started this drag, while objects or characters are
        // being moved, during the world tutorial, or when the pointer has not moved.
        if(clickCameraMove == false)
        {
            return;
        }
        if (SceneManager.instance.worldManager.ObjectMovingMode != null && 
            UIManagerScript.instance.IsActivePanel(UI_PANEL.OBJECTINSTALL_PANEL) == false)
        {
            return;
        }
        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.WORLD_TUTORIAL_PANEL) == true)
        {
            return;
        }
        if (touchDeltaPosition.x == 0 && touchDeltaPosition.y == 0)
        {
            return;
        }
        if (SceneManager.instance.characterManager.characterMovingMode != null)
        {
            return;
        }

        
        // The per-pixel ratio is multiplied by the camera scale, so the same drag moves farther
        // when the camera scale is larger.
        float r = worldTranceformRatio * currentCameraScale;
        Vector3 newPos = new Vector3();
        newPos.x = touchDeltaPosition.x * r + Camera.mainCamera.transform.position.x;
        newPos.y = touchDeltaPosition.y * r + Camera.mainCamera.transform.position.y;
        newPos.z = Camera.mainCamera.transform.position.z;
        CameraMinMaxCheck(newPos);
    }

    private void CameraMinMaxCheck(Vector3 newPos)
    {
        
        
        // Half the screen mapped to world units with the same negated ratio GetCurrentPosition
        // uses, so left and right are the world x of screen x 0 and Screen.width under that
        // mapping, and bottom and top likewise for y.
        float temp = currentCameraScale * 0.5f * (-worldTranceformRatio);

        float left = newPos.x - (Screen.width * temp);
        float right = newPos.x + (Screen.width * temp);

        float bottom = newPos.y - (Screen.height * temp);
        float top = newPos.y + (Screen.height * temp);


        // The min limit is checked before the max limit, so when the visible area is wider than
        // the bounds the max limit wins.
        if (left < this.viewMinXPos)
        {
            newPos.x = this.viewMinXPos + (Screen.width * temp);
        }
        if (right > this.viewMaxXPos)
        {
            newPos.x = this.viewMaxXPos - (Screen.width * temp);
        }
        if (bottom < this.viewMinYPos)
        {
            newPos.y = this.viewMinYPos + (Screen.height * temp);
        }
        if (top > this.viewMaxYPos)
        {
            newPos.y = this.viewMaxYPos - (Screen.height * temp);
        }

        // The camera is always moved, to the requested position or to the clamped one.
        Camera.mainCamera.transform.position = newPos;
    }

    public Vector2 BorderMoveCamera()
    {
        if (SceneManager.instance.worldManager == null)
        {
            return Vector2.zero;
        }

        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.WORLD_TUTORIAL_PANEL) == true)
        {
            return Vector2.zero;
        }

        if(IsPressed() == false)
        {
            return Vector2.zero;
        }

        // Border widths are scaled from design values by the screen conversion ratios, and the
        // step grows with the viewport size the same way as in GetMoveValue.
        float xBoderX = DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_BORDER_MOVE_X) * GameManager.XConvertRatio;
        float xBoderY = DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_BORDER_MOVE_Y) * GameManager.YConvertRatio;
        float move = DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_BORDER_MOVE_SPEED) * (Camera.main.GetComponent<UIViewport>().fullSize / 0.33f);

        Vector2 moveDelta = Vector2.zero;
        // The right edge is tested after the left one, so on a screen narrower than two border
        // widths a pointer inside both pans right.
        if (currentPosition.x < xBoderX)
        {
            moveDelta.x = -move;
        }
        if (currentPosition.x > Screen.width - xBoderX)
        {
            moveDelta.x = move;
        }

        if (currentPosition.y < xBoderY)
        {
            moveDelta.y = -move;
        }
        if (currentPosition.y > Screen.height - xBoderY)
        {
            moveDelta.y = move;
        }
        
        // The step is applied through the world-bounds clamp, and the camera's real displacement
        // is returned; at a bound that component is 0.
        Vector3 moveCheck = new Vector3();
        Vector3 prevCameraPos = Camera.mainCamera.transform.position;
        moveCheck.x = moveDelta.x + Camera.mainCamera.transform.position.x;
        moveCheck.y = moveDelta.y + Camera.mainCamera.transform.position.y;
        moveCheck.z = Camera.mainCamera.transform.position.z;
        CameraMinMaxCheck(moveCheck);

        moveDelta.x = Camera.mainCamera.transform.position.x - prevCameraPos.x;
        moveDelta.y = Camera.mainCamera.transform.position.y - prevCameraPos.y;

        return moveDelta;
    }

    public Vector2 BorderMoveCamera2()
    {
        if (SceneManager.instance.worldManager == null)
        {
            return Vector2.zero;
        }

        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.WORLD_TUTORIAL_PANEL) == true)
        {
            return Vector2.zero;
        }

        if (IsPressed() == false)
        {
            return Vector2.zero;
        }

        Vector2 cursorPos;
        float move = 0.1f;
        Vector2 moveDelta = Vector2.zero;

        if (Input.touchCount > 0)
        {
            cursorPos = Input.GetTouch(0).position;
        }
        else
        {
            cursorPos = Input.mousePosition;
        }

        // This overwrites the shared current position with the raw cursor, which the click
        // raycasts also use.
        currentPosition = cursorPos;

        // Fixed 20-pixel border and a 0.1 world-unit step per call, independent of zoom or data
        // values.
        if (currentPosition.x < 20)
        {
            moveDelta.x = -move;
        }
        if (currentPosition.x > Screen.width - 20)
        {
            moveDelta.x = move;
        }

        if (currentPosition.y < 20)
        {
            moveDelta.y = -move;
        }
        if (currentPosition.y > Screen.height - 20)
        {
            moveDelta.y = move;
        }

        Vector3 moveCheck = new Vector3();
        Vector3 prevCameraPos = Camera.main.transform.position;
        moveCheck.x = moveDelta.x + Camera.main.transform.position.x;
        moveCheck.y = moveDelta.y + Camera.main.transform.position.y;
        moveCheck.z = Camera.main.transform.position.z;
        // The camera is moved without the world-bounds clamp.
        Camera.main.transform.position = moveCheck;

        moveDelta.x = Camera.main.transform.position.x - prevCameraPos.x;
        moveDelta.y = Camera.main.transform.position.y - prevCameraPos.y;

        if (TL == null)
        {
            TL = Camera.main.transform.parent.transform.FindChild("TL").gameObject;
        }


        if (BR == null)
        {
            BR = Camera.main.transform.parent.transform.FindChild("BR").gameObject;
        }

        // A component of the returned delta is zeroed when the camera is now beyond the TL or BR
        // marker on that axis; the camera itself is not moved back here, and ScaleCameraCheck
        // clamps it on a later Update while the main UI panel is active.
        if (Camera.main.transform.position.x < TL.transform.position.x)
            moveDelta.x = 0;
        else if (Camera.main.transform.position.x > BR.transform.position.x)
            moveDelta.x = 0;

        if (Camera.main.transform.position.y < BR.transform.position.y)
            moveDelta.y = 0;
        else if (Camera.main.transform.position.y > TL.transform.position.y)
            moveDelta.y = 0;


        return moveDelta;
    }

    public void RightPanelExceptMiddlePosition(int seqNo)
    {
        // Aims the camera at a character's model, raised by 70% of the character's height and
        // shifted right by 0.7 × camera scale, then clamped by SetCameraPosition.
        Character character = SceneManager.instance.characterManager.GetCharacter(seqNo);
        Vector3 targetPosition = character.petModel.transform.position;
                
        targetPosition.y += (character.GetCharacterHeight() * 0.7f);
        targetPosition.x += (0.7f * currentCameraScale);
        SetCameraPosition(targetPosition);
    }

    public void SetCameraPosition(Vector3 position)
    {

        // Keeps the camera's current z so only x and y follow the target, and clamps through
        // CameraMinMaxCheck.
        CameraMinMaxCheck(Variable.GetVector3(position.x, position.y, Camera.mainCamera.transform.position.z));
    }

    private void ScaleCameraCheck()
    {
        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.WORLD_TUTORIAL_PANEL) == true)
        {
            return;
        }

        // Spreading the fingers makes nowDistance larger than the old distance, so the viewport
        // size shrinks by the difference times CAMERA_SCALE_SPEED.
        if (Input.touchCount > 1)
        {
            Touch currentTouch1 = Input.GetTouch(0);
            Touch currentTouch2 = Input.GetTouch(1);
            float nowDistance = Mathf.Abs(Vector2.Distance(currentTouch1.position, currentTouch2.position));
            // On the first frame of a pinch only the distance is recorded, so the zoom does not
            // jump.
            if (oldTouchDistance > InputManager.invalidPosition)
            {
                MainUIScript_NGUI.instance.viewPort.fullSize += (oldTouchDistance - nowDistance) * DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_SCALE_SPEED);

                // The viewport size is held between 0.11 and 0.33; reaching the upper limit hides
                // the info panel, menu buttons, world icons and character marks.
                if (MainUIScript_NGUI.instance.viewPort.fullSize < 0.11f)
                {
                    MainUIScript_NGUI.instance.viewPort.fullSize = 0.11f;
                }
                else if (MainUIScript_NGUI.instance.viewPort.fullSize > 0.33f )
                {
                    MainUIScript_NGUI.instance.viewPort.fullSize = 0.33f;
                    // isZoom makes the hide run once per visit to the upper limit, and the restore
                    // below runs once when the size drops under 0.33 again; a size of exactly 0.33
                    // changes neither.
                    if (isZoom == false)
                    {
                        MainUIScript_NGUI.instance.HideInfoPanel();
                        MainUIScript_NGUI.instance.HideMenuButtonPanel();
                        WorldUIScript.instance.HideIcon();
                        SceneManager.instance.characterManager.HideMark(true);

                        MainUIScript_NGUI.instance.hideUI = true;
                        isZoom = true;
                    }
                }
                else if (MainUIScript_NGUI.instance.viewPort.fullSize < 0.33f && isZoom == true)
                {
                    // The menu buttons return only outside design mode, and the world icons only
                    // while the building tiles are shown.
                    if (isZoom == true)
                    {
                        MainUIScript_NGUI.instance.time = Time.time;
                        MainUIScript_NGUI.instance.ShowInfoPanel();
                        if (SceneManager.instance.worldManager.isDesignMode == false)
                        {
                            MainUIScript_NGUI.instance.ShowMenuButtonPanel();
                        }
                        
                        if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == true)
                        {
                            WorldUIScript.instance.ShowIcon();
                        }

                        SceneManager.instance.characterManager.HideMark(false);

                        MainUIScript_NGUI.instance.hideUI = false;
                        isZoom = false;
                    }
                }
            }


            oldTouchDistance = nowDistance;
        }
        else
        {
            oldTouchDistance = InputManager.invalidPosition;
        }

        // Wheel zoom and the TL/BR position clamp run only while the main UI panel is active; the
        // pinch above does not need it.
        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.MAINUI_PANEL) == false)
        {
            return;
        }

        // The wheel zoom uses the same 0.11 to 0.33 range and the same hide and restore, but the
        // menu buttons also stay hidden while an object is being moved.
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            MainUIScript_NGUI.instance.viewPort.fullSize += Input.GetAxis("Mouse ScrollWheel") * DataEnum.GetFloat(T_GAMEFLOATDATA.CAMERA_WHEEL_SPEED);

            if (MainUIScript_NGUI.instance.viewPort.fullSize < 0.11f)
            {
                MainUIScript_NGUI.instance.viewPort.fullSize = 0.11f;
            }
            else if (MainUIScript_NGUI.instance.viewPort.fullSize > 0.33f  )
            {
                MainUIScript_NGUI.instance.viewPort.fullSize = 0.33f;
                if (isZoom == false)
                {
                    MainUIScript_NGUI.instance.HideInfoPanel();
                    MainUIScript_NGUI.instance.HideMenuButtonPanel();
                    WorldUIScript.instance.HideIcon();
                    SceneManager.instance.characterManager.HideMark(true);

                    MainUIScript_NGUI.instance.hideUI = true;
                    isZoom = true;
                }
            }
            else if (MainUIScript_NGUI.instance.viewPort.fullSize < 0.33f && isZoom == true)
            {
                if (isZoom == true)
                {
                    MainUIScript_NGUI.instance.time = Time.time;
                    MainUIScript_NGUI.instance.ShowInfoPanel();
                    if (SceneManager.instance.worldManager.isDesignMode == false && SceneManager.instance.worldManager.ObjectMovingMode == null)
                    {
                        MainUIScript_NGUI.instance.ShowMenuButtonPanel();
                    }

                    if (SceneManager.instance.worldManager.buildingTileRoot.activeSelf == true)
                    {
                        WorldUIScript.instance.ShowIcon();
                    }

                    SceneManager.instance.characterManager.HideMark(false);

                    MainUIScript_NGUI.instance.hideUI = false;
                    isZoom = false;
                }
            }
        }

        // TL and BR are children of the camera's parent and are looked up once; x is held between
        // TL and BR, and y between BR and TL.
        CameraPos = Camera.main.transform.position;

        if (UIManagerScript.instance.IsActivePanel(UI_PANEL.MAINUI_PANEL) && MainUIScript_NGUI.instance.viewPort != null)
        {
            if (TL == null)
            {
                TL = Camera.main.transform.parent.transform.FindChild("TL").gameObject;
            }


            if (BR == null)
            {
                BR = Camera.main.transform.parent.transform.FindChild("BR").gameObject;
            }

            if (CameraPos.x < TL.transform.position.x)
                CameraPos.x = TL.transform.position.x;
            else if (CameraPos.x > BR.transform.position.x)
                CameraPos.x = BR.transform.position.x;

            if (CameraPos.y < BR.transform.position.y)
                CameraPos.y = BR.transform.position.y;
            else if (CameraPos.y > TL.transform.position.y)
                CameraPos.y = TL.transform.position.y;


            Camera.main.transform.position = CameraPos;
        }
    }

    private bool isZoom = false;
    Vector3 CameraPos;

    GameObject TL;
    GameObject BR;

    public GameObject GetClickDownObject()
    {
        // Within one frame the first call does the raycast and later calls return the same cached
        // object, even if it is null.
        if (clickCheckDown == true)
        {
            return clickDownObject;
        }

        clickCheckDown = true;

        // Without a click-down this frame the cached value, null after Update, is returned.
        if (IsClickDown() == false)
        {
            return clickDownObject;
        }

        // Camera.allCameras must hold at least two cameras; the camera at index 1 is tried first,
        // and the last entry of its hit array wins; the camera at index 0 is used only when it
        // hits nothing.
        RaycastHit[] raycastList = Physics.RaycastAll(Camera.allCameras[1].ScreenPointToRay(currentPosition));
        if (raycastList.Length > 0)
        {
            return clickDownObject = raycastList[raycastList.Length - 1].collider.gameObject;
        }

        raycastList = Physics.RaycastAll(Camera.allCameras[0].ScreenPointToRay(currentPosition));
        if (raycastList.Length > 0)
        {
            return clickDownObject = raycastList[raycastList.Length - 1].collider.gameObject;
        }

        return clickDownObject;

    }

    public bool IsObjectClickDown(GameObject gameObject)
    {
        // Tests the live mouse position against every hit from both cameras, regardless of click
        // state.
        RaycastHit[] raycastList = Physics.RaycastAll(Camera.allCameras[1].ScreenPointToRay(Input.mousePosition));

        for (int i = 0; i < raycastList.Length; ++i)
        {
            if (raycastList[i].collider.gameObject == gameObject)
            {
                return true;
            }
        }

        raycastList = Physics.RaycastAll(Camera.allCameras[0].ScreenPointToRay(Input.mousePosition));
        for (int i = 0; i < raycastList.Length; ++i)
        {
            if (raycastList[i].collider.gameObject == gameObject)
            {
                return true;
            }
        }

        return false;

    }

    public void UseClickDownReset()
    {
        // Consumes the click so later readers this frame see none; the cached flag stays set, so
        // GetClickDownObject keeps returning null.
        clickDownObject = null;
        clickDown = false;
    }

    public GameObject GetClickUpObject()
    {
        // Same per-frame caching and camera order as GetClickDownObject, applied to the click-up
        // position.
        if(clickCheckUp == true)
        {
            return clickUpObject;
        }

        clickCheckUp = true;

        if (IsClickUp() == false)
        {
            return clickUpObject;
        }

        RaycastHit[] raycastList = Physics.RaycastAll(Camera.allCameras[1].ScreenPointToRay(currentPosition));
        if (raycastList.Length > 0)
        {
            return clickUpObject = raycastList[raycastList.Length - 1].collider.gameObject;
        }

        raycastList = Physics.RaycastAll(Camera.allCameras[0].ScreenPointToRay(currentPosition));
        if (raycastList.Length > 0)
        {
            return clickUpObject = raycastList[raycastList.Length - 1].collider.gameObject;
        }

        return clickUpObject;

    }

    public void UseClickUpReset()
    {
        clickUpObject = null;
        clickUp = false;
    }

    public Vector2 GetCurrentPosition()
    {
        Vector2 nowPosition = new Vector2();
        // Example: ratio 0.01, scale 1, width 800 and pointer x 500 gives -0.01 × (500 − 400) =
        // −1, so the result is one unit left of the camera's x.
        nowPosition.x = -worldTranceformRatio * currentCameraScale * (currentPosition.x - Screen.width * 0.5f) + Camera.mainCamera.transform.position.x;
        nowPosition.y = -worldTranceformRatio * currentCameraScale * (currentPosition.y - Screen.height * 0.5f) + Camera.mainCamera.transform.position.y;
        return nowPosition;
    }

    void SelectGameQuit()
    {
        AndroidManager.Instance.quit();
    }

    public bool IsValidRayCastHit(RaycastHit hit)
    {
        Texture2D texture2D = hit.collider.renderer.material.mainTexture as Texture2D;        
        Vector2 pixelUV = hit.textureCoord;
        pixelUV.x *= texture2D.width;
        pixelUV.y *= texture2D.height;

        return true;
    }

    public Vector2 GetCurrentMouseWorldPosition()
    {
        Vector2 result = new Vector2();
        result.x = UICamera.currentTouch.pos.x;
        result.y = UICamera.currentTouch.pos.y;
        // The NGUI touch position becomes a point with z 0 before conversion, and only x and y of
        // the world point are returned.
        return Camera.main.ScreenToWorldPoint(result);
    }
}
