using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Explore : Play
{
	ITestOutputHelper output;
	public Explore(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void PlayLevel()
	{
		Engine.LoadScene("Game 03");
		Do("run 4");
		bool aiming = false;
		for (int i = 0; i < 400 && !GameManager.Instance.gameOver; i++)
		{
			EnemyBase[] alive = GameManager.waveManager.GetAliveEnemies();
			Hero hero = GameManager.player;
			if (alive.Length > 0)
			{
				EnemyBase target = alive.OrderBy(e => Vector3.Distance(e.transform.position, hero.transform.position)).First();
				float bearing = DorveroTools.GetAngleXZ(hero.transform.position, target.transform.position);
				float a = (bearing - 45) * Mathf.Deg2Rad;
				if (!aiming) { Do("touch 1 720 320", "run 0.02"); aiming = true; }
				Do($"touch 1 {720 + 80 * Mathf.Sin(a)} {320 + 80 * Mathf.Cos(a)}");
			}
			Do("run 0.25");
			if (i % 8 == 0) output.WriteLine($"t={Time.time:0.0} wave={GameManager.waveManager.GetCurrentWave()} alive={alive.Length} hero={hero.energy} score={hero.score} state={hero.cachedFSM.currentState?.name} enemies=" + string.Join(";", alive.Select(e => e.cachedFSM.currentState?.name + "@" + e.transform.position)));
		}
		output.WriteLine("gameOver " + GameManager.Instance.gameOver + " stars " + GameManager.starsObtained + " errors " + string.Join("\n", Engine.errors.Take(3)));
		output.WriteLine(string.Join("\n", Engine.log.Where(l => !l.StartsWith("SFX")).Take(60)));
	}
}
