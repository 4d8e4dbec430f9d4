/*
 * Identifies which extra-life button was pressed: the ad button or the question button.
 */
using UnityEngine;

public enum AddLifeType { Ad, Question }
