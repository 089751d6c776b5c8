using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's top bar: the angel's health and energy, and the gold won in this level.
/// </summary>
public class GameTopManager : MonoBehaviour {

	public Text angleHealth;
	public Text angleEnergy;
	public Text getGold;

	private int gold;

	public void setAngleHealth (int health) {
		angleHealth.text = "" + health;
	}

	public void setAngleEnergy (int energy) {
		angleEnergy.text = "" + energy;
	}

	public void addGetGold (int gold) {
		this.gold += gold;
		getGold.text = "" + this.gold;
	}
}
