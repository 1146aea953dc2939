/*
 * Holds smoothing settings only; its Start and Update bodies are empty.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public float SmoothTime = 0.2f;
    private Vector3 velocity = Vector3.zero;

    void Start()
    {
    }
    void Update()
    {
    }
}
