using UnityEngine;

public class RoadInfo : MonoBehaviour
{

    public Transform StartPoint;
    public Transform EndPoint;
}
