/*
 * Display for a weapon from a broken crate. SetWeapon parents it, doubles its scale, raises it
 * half a unit and activates it. Update then spins it 20 degrees per second, so SetWeapon must come
 * first.
 */
using UnityEngine;

public class WeaponPickup:OptimizedGameObject
{
    private Weapon weapon;
	
	#region Monobehaviour
	public void SetWeapon(Weapon weapon)
	{
        this.weapon=weapon;
		this.weapon.cachedTransform.parent=this.cachedTransform;
		this.weapon.cachedTransform.localScale=Vector3.one*2;
		this.weapon.cachedTransform.localPosition=Vector3.up*0.5f;
        this.weapon.gameObject.SetActive(true);
    }
	
	public Weapon GetWeapon()
	{
		return this.weapon;
	}
	
	private void Update()
	{
		this.weapon.cachedTransform.Rotate(0,Time.deltaTime*20,0);
	}
	#endregion
}
