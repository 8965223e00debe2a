/*
 * Unity component whose Start, OnEnable and Update methods hold no statements.
 */
using UnityEngine;

public class ProAni : MonoBehaviour
{
    void Start()
    {
    }
    private void OnEnable()
    {
    }
    private void Update()
    {
    }
}
