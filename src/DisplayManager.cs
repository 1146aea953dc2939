/*
 * Shows the selected car and weapon models in a menu scene and lets the player orbit the camera by
 * dragging. Awake builds one model per car and per weapon and hides all but the ones at
 * GlobalData's CarIndex and WeaponIndex. That means CarDataManager and WeaponDataManager must have
 * filled their lists before this Awake runs. Start collects raycasters from four UiManager roots,
 * and Update checks them so that a touch starting on UI does not rotate. After a drag ends, the
 * last drag distance decays frame by frame to give an inertial spin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DisplayManager : MonoBehaviour
{
    public static DisplayManager instance;
    // Camera positions: 0 car info, 1 car upgrade, 2 weapon page.
    public enum DisplayPageEnum { CarInfo, CarUpgrade, WeaponPage }
    /// <summary>
    /// One slot per UI root, filled in Start. CheckGuiRaycastObjects raycasts through every slot,
    /// so all four must be present.
    /// </summary>
    private GraphicRaycaster[] _graphic = new GraphicRaycaster[4];
    private List<GameObject> DisplayCars = new List<GameObject>();
    private List<GameObject> DisplayWeapons = new List<GameObject>();
    public Vector3[] CameraPositions;
    public Transform CarParent;
    public Transform WeaponRoot;
    public Camera SceneCamera;
    public GameObject CameraFocus;
    public ParticleSystem UpgradeParticle;
    private EventSystem _event;
    private Vector3 pos_1;
    private Vector3 pos_2;
    public float MinEuler;
    public float MaxEuler;
    /// <summary>
    /// Distance covered between the last Moved frame and the release. It decays toward zero each
    /// frame, which keeps the focus spinning after the finger lifts.
    /// </summary>
    private float dis_x;
    private float dis_y;
    private bool canRotate;
    public bool autoRotate;
    void Awake()
    {
        instance = this;
        CreateCars();
        CreateWeapons();
    }
    void Start()
    {
        _event = FindObjectOfType<EventSystem>();
        _graphic[0] = Singleton<UiManager>.Instance.PageRoot.GetComponent<GraphicRaycaster>();
        _graphic[1] = Singleton<UiManager>.Instance.SecondaryInterface.GetComponent<GraphicRaycaster>();
        _graphic[2] = Singleton<UiManager>.Instance.TopBarRoot.GetComponent<GraphicRaycaster>();
        _graphic[3] = Singleton<UiManager>.Instance.PopupRoot.GetComponent<GraphicRaycaster>();
    }
    /// <summary>
    /// 根据玩家数据创建展示车辆模型
    /// </summary>
    void CreateCars()
    {
        for(int i=0;i<CarDataManager.instance.CarDatas.Count;i++)
        {
            // GlobalData.DisplayCars needs a prefab for every car index. Each copy sits at the
            // parent's origin with unit scale and no rotation.
            GameObject go = Instantiate(GlobalData.instance.DisplayCars[i]);
            go.transform.SetParent(CarParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            go.SetActive(i == GlobalData.instance.CarIndex);
            DisplayCars.Add(go);
        }
    }
    /// <summary>
    /// 根据玩家数据创建展示武器模型
    /// </summary>
    void CreateWeapons()
    {
        for (int i = 0; i < WeaponDataManager.instance.WeaponDatas.Count; i++)
        {
            GameObject go = Instantiate(GlobalData.instance.DisplayWeapons[i]);
            go.transform.SetParent(WeaponRoot);
            go.transform.localPosition = Vector3.zero;            
            // Weapons are placed at the WeaponPosition child of the car shown at start, so every
            // car model needs a child with that exact name.
            go.transform.localPosition = DisplayCars[GlobalData.instance.CarIndex].transform.Find("WeaponPosition").position;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            go.SetActive(i == GlobalData.instance.WeaponIndex);
            DisplayWeapons.Add(go);
        }
    }
    /// <summary>
    /// 交换展示车辆
    /// </summary>
    public void ExchangeTarget(int weaponIndex)
    {
        for (int i = 0; i < DisplayCars.Count; i++)
        {
            if (i == GlobalData.instance.CarIndex)
            {
                DisplayWeapons[GlobalData.instance.WeaponIndex].transform.position = DisplayCars[i].transform.Find("WeaponPosition").position;
                DisplayCars[i].SetActive(true);
            }
            else
            {
                DisplayCars[i].SetActive(false);
            }
        }
        for(int i = 0; i < DisplayWeapons.Count; i++)
        {
            // weaponIndex is the weapon to show; every other weapon is hidden.
            if(i == weaponIndex)
            {
                DisplayWeapons[i].transform.position = DisplayCars[GlobalData.instance.CarIndex].transform.Find("WeaponPosition").position;
                DisplayWeapons[i].SetActive(true);
            }else
            {
                DisplayWeapons[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 交换摄像机视角
    /// </summary>
    public void ExchangeCamera(int index)
    {
        // Tweens the camera's local position over 0.5 seconds, so CameraPositions are relative to
        // the camera's parent and must have an entry for each page index used.
        SceneCamera.transform.DOLocalMove(CameraPositions[index], 0.5f).SetEase(Ease.OutCirc);
    }
    public void ExchangeCamera(DisplayPageEnum page)
    {
        ExchangeCamera((int)page);
    }
    /// <summary>
    /// UI检查
    /// </summary>
    bool CheckGuiRaycastObjects()
    {
        // Builds a pointer event at Input.mousePosition and gathers hits from all four raycasters.
        // A single hit is enough to report UI under the pointer.
        PointerEventData eventData = new PointerEventData(_event);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        List<RaycastResult> list = new List<RaycastResult>();
        for(int i = 0; i < _graphic.Length; i++)
        {
            _graphic[i].Raycast(eventData, list);
        }
        return list.Count > 0;
    }
    void Update()
    {
        if (autoRotate)
        {
            // Idle spin of 10 degrees per second around world up. Any touch that begins switches
            // it off.
            CameraFocus.transform.Rotate(0, 10 * Time.deltaTime, 0, Space.World);
        }
        if (Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // A touch that begins over UI disables rotation for the whole gesture. It also
                // halts the inertia left over from the previous drag, because the decay block
                // below runs only while canRotate is set.
                canRotate = !CheckGuiRaycastObjects();
                if (canRotate)
                {
                    pos_1 = Input.GetTouch(0).position;
                    dis_x = 0;
                    dis_y = 0;
                }
                autoRotate = false;
            }
            else if(Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (canRotate)
                {
                    // A horizontal drag turns the focus around world up at 0.1 degree per pixel. A
                    // vertical drag changes pitch, clamped to MinEuler..MaxEuler. For example, a
                    // 50 pixel upward move lowers x by 5 degrees.
                    CameraFocus.transform.Rotate(0, Input.GetTouch(0).deltaPosition.x * (0.1f), 0, Space.World);
                    CameraFocus.transform.localEulerAngles = new Vector3(Mathf.Clamp(CameraFocus.transform.localEulerAngles.x - Input.GetTouch(0).deltaPosition.y * (0.1f), MinEuler, MaxEuler), CameraFocus.transform.localEulerAngles.y, CameraFocus.transform.localEulerAngles.z);
                    pos_1 = Input.GetTouch(0).position;
                }
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (canRotate)
                {
                    // pos_1 was updated on the last Moved frame, so this is only the distance
                    // covered since then. That distance becomes the starting inertia.
                    dis_x = Input.GetTouch(0).position.x - pos_1.x;
                    dis_y = Input.GetTouch(0).position.y - pos_1.y;
                }


            }
        }
        if(canRotate){

            // Each component shrinks by 80 (x) or 60 (y) per second until it is within 0.5 of
            // zero, where it is left as is. For example, dis_x = 40 needs about 0.49 seconds to
            // drop below 0.5.
            if (dis_x > 0.5f)
            {
                dis_x -= Time.deltaTime * 80;
            }else if(dis_x < -0.5f)
            {
                dis_x += Time.deltaTime * 80;
            }
            if (dis_y > 0.5f)
            {
                dis_y -= Time.deltaTime * 60;
            }else if(dis_y < -0.5f)
            {
                dis_y += Time.deltaTime * 60;
            }
            // Inertia adds 0.8 degree per second of yaw per unit of dis_x and 0.5 degree of pitch
            // per unit of dis_y, using the same pitch clamp.
            CameraFocus.transform.Rotate(0, dis_x * 0.8f * Time.deltaTime, 0, Space.World);
            CameraFocus.transform.localEulerAngles = new Vector3(Mathf.Clamp(CameraFocus.transform.localEulerAngles.x - dis_y * 0.5f * Time.deltaTime, MinEuler, MaxEuler), CameraFocus.transform.localEulerAngles.y, CameraFocus.transform.localEulerAngles.z);
        }
    }
}
