/*
 * Checks level unlocking and best-score saving: only the first level starts available, setting a
 * score unlocks a level, and a lower score is refused while the best is kept.
 */
using UnityEngine;
using Xunit;

public class SaverTests : EngineTest
{
	[Fact]
	public void LevelProgress()
	{
		Assert.Equal(LevelState.Avalable, Saver.isAvalableLevel(0, 0));
		Assert.Equal(LevelState.NA, Saver.isAvalableLevel(0, 1));
		Assert.Equal(LevelState.NA, Saver.isAvalableLevel(1, 0));

		Assert.True(Saver.setScore(0, 1, 0));
		Assert.Equal(LevelState.Avalable, Saver.isAvalableLevel(0, 1));

		Assert.True(Saver.setScore(0, 0, 2));
		Assert.Equal(LevelState.Complite, Saver.isAvalableLevel(0, 0));
		Assert.False(Saver.setScore(0, 0, 1));
		Assert.Equal(2, Saver.getScore(0, 0));
		Assert.True(Saver.setScore(0, 0, 3));
		Assert.Equal(3, Saver.getScore(0, 0));
	}
}
