/*
 * Applies the skins saved in SkinShop to the scene. Awake puts the chosen ball prefabs into
 * BallManager and sets the explosion material textures. Start spawns the background wall and the
 * camera frame. LevelUp spawns the next wall, clears the live balls and, half a second later,
 * removes this object's first child.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System.Collections.Generic;

public class SkinManager : MonoBehaviour
{
	public LevelProgress levelProgress;
	public BallManager ballManager;
	public SkinShop skinShop;
	public Material boomMaterialR, boomMaterialG, boomMaterialB;
	public GameObject frame, wall;
	public List<GameObject> walls = new List<GameObject>();
	public List<GameObject> frames = new List<GameObject>();
	public List<GameObject> balls = new List<GameObject>();

	void Awake ()
	{
		InitSkinBalls ();
	}

	void Start () 
	{
		// Walls are offset along Z by one LevelDistance per level past the first; level 3 adds 2 ×
		// LevelDistance to the prefab's own Z.
		SpawnWall (SkinShop.CurrentSkinBgIndex(), (levelProgress.currentLevelNumber - 1) * CameraSizeControl.LevelDistance); 
		SpawnFrame ();
   	}
	void InitSkinBalls ()
	{
		for (int i = 0; i < balls.Count; i++)
		{
			// The first run of digits in a ball's name must equal the selected ball index; a name
			// with no digits gives an empty match, and int.Parse then throws.
			if (int.Parse (Regex.Match (balls [i].name, @"\d+").Value) == SkinShop.CurrentSkinBallIndex()) 
			{
				// The name's last letter picks the slot (R→0, G→1, B→2); "Ball3B" with index 3
				// fills slot 2.
				if (balls [i].name [balls [i].name.Length - 1].ToString () == "R") 
				{
					ballManager.ballPrefabs [0] = balls [i];
					boomMaterialR.mainTexture = balls [i].transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().sprite.texture;
				}
				if (balls [i].name [balls [i].name.Length - 1].ToString () == "G") 
				{
					ballManager.ballPrefabs [1] = balls [i];
					boomMaterialG.mainTexture = balls [i].transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().sprite.texture;
				}
				if (balls [i].name [balls [i].name.Length - 1].ToString () == "B") 
				{
					ballManager.ballPrefabs [2] = balls [i];
					boomMaterialB.mainTexture = balls [i].transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>().sprite.texture;
				}
			}
		}
	}
	void SpawnFrame()
	{
		frame = Instantiate<GameObject> (frames [SkinShop.CurrentSkinFrameIndex()]);
		frame.transform.SetParent (Camera.main.transform);
		// Z of 10 in camera space places the frame in front of the camera.
		frame.transform.localPosition = new Vector3(0, 0, 10);
		frame.transform.localRotation = Quaternion.identity;
	}
	public void LevelUp ()
	{
		SpawnWall(SkinShop.CurrentSkinBgIndex(), (levelProgress.currentLevelNumber - 1) * CameraSizeControl.LevelDistance); 
		ballManager.isMoveAble = false;
		while (ballManager.balls.Count > 0) 
		{
			Destroy (ballManager.balls [0].gameObject);
			ballManager.balls.RemoveAt(0);
		}
		// SetParent adds the new wall as the last child, so the delayed removal of child 0 leaves
		// the new wall in place.
		Invoke ("DestroySkin", 0.5f);
	}
	void SpawnWall(int wallIndex , float positionZ)
	{
		wall = Instantiate <GameObject> (walls[wallIndex], new Vector3 (walls[wallIndex].transform.position.x, walls[wallIndex].transform.position.y, walls[wallIndex].transform.position.z + positionZ), walls[wallIndex].transform.rotation);
		wall.transform.SetParent (transform); 
	}
	void DestroySkin()
	{
		Destroy (transform.GetChild (0).gameObject);
	}
}
