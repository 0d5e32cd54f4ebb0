/*
 * Declares enumerations for character block shapes and contact areas, with no other logic.
 */
using UnityEngine.SceneManagement;

using GameSparks;
using GameSparks.Api.ResponseBuilders;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Api.Messages.Helpers;
using GameSparks.Core;
using GameSparks.Platforms;

/// <summary>
/// Members take implicit values from zero, so Stand is 0 and Seat is 1.
/// </summary>
public enum CharBlockShapeTypes{
	Stand,Seat,
}

public enum ContactAreaTypes{
	Face,Hand,Feet,Hip,Seat,Window,
}
