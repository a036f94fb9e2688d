/*
 * Loads a character's Spine skeleton from Resources by folder plus weapon id, plays attack1 once,
 * then falls back to a looping stand. Spine events named attack1_1 during attack1 spawn attacks:
 * for melee characters a per-character slash prefab and sound, for guns a muzzle effect plus a
 * bullet pushed to the right with a per-weapon force. skeletonplayer is assigned only in
 * LoadCharacterWeapon or LoadCharacter, so one of them must run before either handler can fire.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterAnimController : MonoBehaviour{
	SkeletonAnimation skeletonplayer;
    public int typeOfwp;
    public int idPlayer;
    SkeletonDataAsset SDAWeapon;

	public bool isGun;

	void Start () {
	
	}
	void OnPlayer() {
		skeletonplayer.state.Complete += AnimationComplete;
		skeletonplayer.state.Event += ActiveSkill;
	}
	void DisPlayer() {
		skeletonplayer.state.Complete -= AnimationComplete;
		skeletonplayer.state.Event -= ActiveSkill;
	}
	public void LoadCharacterWeapon(string folder,int idwp){		
		skeletonplayer = GetComponent<SkeletonAnimation> ();
        // The path is folder and id joined, so a folder "A/" with id 2 loads "A/2".
        SDAWeapon = (SkeletonDataAsset)Resources.Load(folder + idwp);
        skeletonplayer.skeletonDataAsset = SDAWeapon;
        // Reset drops the cached skeleton data so Initialize(true) rebuilds the skeleton from the
        // newly assigned asset.
        skeletonplayer.skeletonDataAsset.Reset();
        skeletonplayer.Initialize(true);        
        // Unsubscribing first keeps a repeated load from attaching the handlers twice.
        DisPlayer();
		OnPlayer ();
        typeOfwp = idwp;
        skeletonplayer.state.SetAnimation(0, "attack1", false);
    }

    public void LoadCharacter(string folder)
    {
        skeletonplayer = GetComponent<SkeletonAnimation>();
        // Same as LoadCharacterWeapon, but the weapon id comes from GameManager.idSword.
        SDAWeapon = (SkeletonDataAsset)Resources.Load(folder + GameManager.idSword);
        skeletonplayer.skeletonDataAsset = SDAWeapon;
		skeletonplayer.skeletonDataAsset.Reset();
		skeletonplayer.Initialize(true);
		DisPlayer();
		OnPlayer ();
        typeOfwp = GameManager.idSword;
        skeletonplayer.state.SetAnimation(0, "attack1", false);
    }
    /// <summary>
    /// After attack1 ends, switches to a looping stand, unless stand is already playing.
    /// </summary>
    void AnimationComplete (Spine.AnimationState state, int trackIndex, int count){
		if (state.ToString () == "attack1" && skeletonplayer.AnimationName != "stand") {
			skeletonplayer.state.SetAnimation (0, "stand", true);
		}
	}

	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e){
		if (!isGun) {
        // The hit lands only on the attack1_1 event inside attack1; idPlayer picks the sound and
        // the slash prefab.
        if (e.ToString() == "attack1_1"){
            switch (idPlayer)
            {
                case 0:
                    if (state.ToString() == "attack1")
                    {						
						AudioController.Instance.SoundPlayer1 ();
                            // Weapon 0 spawns the slash at the character's origin; every other
                            // weapon shifts it 0.6 to the right.
                            if (typeOfwp == 0)
                            {
                                LoadResource("attack1_p1", Vector3.zero);
                            }
                            else
                            {
                                LoadResource("attack1_p1", new Vector3(0.6f, 0f, 0f));
                            }           
                    }
                    break;
                case 1:
                    if (state.ToString() == "attack1")
                    {						
						AudioController.Instance.SoundPlayer2 ();
                        if (typeOfwp == 0)
                        {
                            LoadResource("attack1_p2", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack1_p2", new Vector3(0.6f, 0f, 0f));
                        }
                    }
                    break;
                case 2:
                    if (state.ToString() == "attack1")
                    {
						AudioController.Instance.SoundPlayer3 ();
                        if (typeOfwp == 0)
                        {
                            LoadResource("attack1_p3", Vector3.zero);
                        }
                        else
                        {
                            LoadResource("attack1_p3", new Vector3(0.6f, 0f, 0f));
                        }
                    }
                    break;
                }                                 
            }
		}else if (e.ToString() == "attack1_1" && state.ToString() == "attack1") {
			// Each gun id picks its muzzle effect, bullet prefab and spawn offset; id 5 spawns
			// only an effect, with its own sound in LoadEffGun, and ids above 5 spawn nothing.
			switch (typeOfwp) {
			case 0:
				LoadEffGun ("atkGun1", new Vector3 (1.1f, 0.75f, 0));
				LoadBullet ("bullet1", new Vector3 (1.1f, 0.75f, 0),800);
				break;
			case 1:
				LoadEffGun ("atkGun2", new Vector3 (0.8f, 0.35f, 0));
				LoadBullet ("bullet2", new Vector3 (0.8f, 0.35f, 0),1000);
				break;
			case 2:
				LoadEffGun ("atkGun3", new Vector3 (1f, 0.4f, 0));
				LoadBullet ("bullet3", new Vector3 (1f, 0.4f, 0),1000);
				break;
			case 3:
				LoadEffGun ("atkGun4", new Vector3 (0.8f, 0.35f, 0));
				LoadBullet ("bullet4", new Vector3 (0.8f, 0.35f, 0),1000);
				break;
			case 4:
				LoadEffGun ("atkGun5", new Vector3 (0.7f, 0.25f, 0));
				LoadBullet ("bullet5", new Vector3 (0.7f, 0.25f, 0),1000);
				break;
			case 5:
				LoadEffGun ("atkGun6", new Vector3 (0.5f, 0.35f, 0));
				break;
			}
		}
	}

	private void LoadEffGun(string name,Vector3 Pos){
		GameObject obj = Instantiate (Resources.Load ("Charac1Atk/"+name), transform.position + Pos, Quaternion.identity) as GameObject;
		// Parented so the muzzle effect follows the character; bullets and melee slashes are left
		// unparented.
		obj.transform.parent = transform;
		obj.GetComponent<MeshRenderer> ().sortingLayerName = "Layer1";
		if (name == "atkGun6") {
			AudioController.Instance.SoundGun6 ();
		}
	}

	private void CheckSound(){
		// Covers gun ids 0 to 4; id 5 has no bullet and gets its sound from LoadEffGun.
		switch (typeOfwp) {
		case 0:
			AudioController.Instance.SoundGun1 ();
			break;
		case 1:
			AudioController.Instance.SoundGun2 ();
			break;
		case 2:
			AudioController.Instance.SoundGun3 ();
			break;
		case 3:
			AudioController.Instance.SoundGun4 ();
			break;
		case 4:
			AudioController.Instance.SoundGun5 ();
			break;
		}
	}

	private void LoadBullet(string name,Vector3 Pos,float force){
		CheckSound ();
		GameObject obj = Instantiate (Resources.Load ("Bullet/"+name), transform.position + Pos, Quaternion.identity) as GameObject;
		// Force is applied once along world +x, so the bullet travels right whatever the
		// character's facing.
		obj.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * force);
		obj.GetComponent<MeshRenderer> ().sortingLayerName = "Layer1";
	}

	private void LoadResource(string name,Vector3 pos){
		GameObject obj = Instantiate (Resources.Load ("Charac1Atk/"+name), transform.position + pos, Quaternion.identity) as GameObject;
		obj.GetComponent<MeshRenderer> ().sortingLayerName = "Layer1";
	}
}
