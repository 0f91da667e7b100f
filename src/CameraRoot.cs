/*
 * Moves the camera root to a fixed position each time it is enabled, branching on the aspect ratio
 * of the screen's current resolution.
 */
using UnityEngine;

public class CameraRoot : MonoBehaviour
{
    private void AWake()
    {
        
    }

    private void OnEnable()
    {
        AdjustCameraPositionByResolution();
    }

    private void AdjustCameraPositionByResolution()
    {
        var res = Screen.currentResolution;
        if ((float)res.width / (float)res.height < 1.5f)
        {
            transform.position = new Vector3(6, 10.5f, 5.42f);
        }
        else
        {
            transform.position = new Vector3(6, 10.5f, 5.42f);
        }
    }
}
