using UnityEngine;

/// <summary>
/// Moves the camera between the viewpoints placed in the scene.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform gameplayPosition;
    public Transform vitaIronPosition;
    public float moveTime = 1f;

    public void GoToGameplayPostion()
    {
        MoveTo(gameplayPosition);
    }

    /// <summary>
    /// Farther back, to fit the grown player.
    /// </summary>
    public void VitaIronPosition()
    {
        MoveTo(vitaIronPosition);
    }

    public void NormalPosition()
    {
        MoveTo(gameplayPosition);
    }

    void MoveTo(Transform viewpoint)
    {
        LeanTween.cancel(gameObject);
        LeanTween.move(gameObject, viewpoint, moveTime);
    }
}
