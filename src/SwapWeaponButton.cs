/*
 * Swaps two weapon icons between two fixed slots. Start records each sprite's starting world
 * position and local scale as slot 1 and slot 2, with sprite 1 in slot 1 as the selected weapon.
 * Each Swap tweens the sprite moving into slot 1 to that slot's position and scale, and the other
 * sprite to slot 2's, both over 0.5 seconds. It also flips which sprite is selected and which is
 * secondary. SetWeaponIcons writes the player's current and secondary weapon icons into whichever
 * sprites hold those roles at the time of the call.
 */
using UnityEngine;
using System.Collections;

public class SwapWeaponButton : MonoBehaviour {
    public UISprite		weaponSprite1;
    public UISprite		weaponSprite2;
	private Hashtable	animationOptions;
	
	private Vector3		weapon1Position;
    private Vector3     weapon2Position;
    private Vector3     weapon1Scale;
    private Vector3     weapon2Scale;
	
	private bool		swapped;
	/// <summary>
	/// Overwritten in Start and in every Swap, so values set in the inspector do not persist.
	/// </summary>
	public	UISprite	selectedWeapon;
	public	UISprite	secondaryWeapon;
	
	void Awake(){
		animationOptions	= new Hashtable();
		swapped				= false;
	}

    void Start() {
        // Slots are captured once, so both sprites must sit at their home positions when Start
        // runs.
        weapon1Position           = weaponSprite1.gameObject.transform.position;
        weapon1Scale              = weaponSprite1.gameObject.transform.localScale;
        weapon2Position           = weaponSprite2.gameObject.transform.position;
        weapon2Scale              = weaponSprite2.gameObject.transform.localScale;
        selectedWeapon           = weaponSprite1;
        secondaryWeapon          = weaponSprite2;

    }

    public void SetWeaponIcons() {

        selectedWeapon.spriteName = GameManager.player.currentWeapon.GetWeaponIconName();
        secondaryWeapon.spriteName = GameManager.player.secondaryWeapon.GetWeaponIconName();
    }

    public void Swap() {
        // When not yet swapped, sprite 2 becomes selected; when swapped, sprite 1 takes the role
        // back.
        if ( !swapped ) {
            selectedWeapon = weaponSprite2;
            secondaryWeapon = weaponSprite1;
        } else {
            selectedWeapon = weaponSprite1;
            secondaryWeapon = weaponSprite2;
        }

        // A single duration lets both moves and both scales finish together.
        float swapTime		= 0.5f;

        //Swap Position
        animationOptions.Clear();
        // Slot 1 is the selected slot, so it goes to the sprite that has just become selected.
        animationOptions.Add("position", 	weapon1Position );
        animationOptions.Add("time", 		swapTime );
        animationOptions.Add("easetype", 	iTween.EaseType.easeInOutSine );
        if ( !swapped ) {
            iTween.MoveTo( weaponSprite2.gameObject, animationOptions );
        } else {
            iTween.MoveTo( weaponSprite1.gameObject, animationOptions );
        }


        //Weapon Scale
        animationOptions.Clear();
        animationOptions.Add("scale", 		weapon1Scale );
        animationOptions.Add("time", 		swapTime );
        animationOptions.Add("easetype", 	iTween.EaseType.easeInOutSine );
        if ( !swapped ) {
            iTween.ScaleTo( weaponSprite2.gameObject, animationOptions );
        } else {
            iTween.ScaleTo( weaponSprite1.gameObject, animationOptions );
        }



        //Swap Position
        animationOptions.Clear();
        // The other sprite takes slot 2's position and scale.
        animationOptions.Add( "position",   weapon2Position );
        animationOptions.Add( "time",       swapTime );
        animationOptions.Add( "easetype",   iTween.EaseType.easeInOutSine );
        if ( !swapped ) {
            iTween.MoveTo( weaponSprite1.gameObject, animationOptions );
        } else {
            iTween.MoveTo( weaponSprite2.gameObject, animationOptions );
        }

        //Weapon Scale
        animationOptions.Clear();
        animationOptions.Add( "scale",      weapon2Scale );
        animationOptions.Add( "time",       swapTime );
        animationOptions.Add( "easetype",   iTween.EaseType.easeInOutSine );
        if ( !swapped ) {
            iTween.ScaleTo( weaponSprite1.gameObject, animationOptions );
        } else {
            iTween.ScaleTo( weaponSprite2.gameObject, animationOptions );
        }

        // Flipped last because every branch above reads the value from before this swap.
        swapped = !swapped;
    }
}
