using UnityEngine;

/// <summary>
/// A save document kept as an asset (the type of Game._initialGameSave). Nothing reads it: a new
/// game is set up in code by Game.NewGame.
/// </summary>
public class SaveDocumentAsset : ScriptableObject
{
}
