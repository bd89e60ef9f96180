using UnityEngine;

// A save document kept as an asset (the type of Game._initialGameSave). Nothing reads it: a new
// game is set up in code by Game.NewGame.
public class SaveDocumentAsset : ScriptableObject
{
}
