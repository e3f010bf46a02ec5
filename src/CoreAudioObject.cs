using UnityEngine;

/// <summary>
/// Компонент объекта CoreAudio, на котором идут корутины смены музыки
/// </summary>
public class CoreAudioObject : MonoBehaviour {
}
