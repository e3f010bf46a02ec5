/*
 * Adds no members or overrides, so it behaves exactly like CoreButton.
 */
using UnityEngine;

public class PlayButton : CoreButton
{

}
