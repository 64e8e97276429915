using System;
using System.Linq;
using Xunit;

// Card's values by the monster's race (Monster.type, a Monster.RacialType): Card names the growth curves and the
// races that can't be upgraded by Monster.Type (EARTH = FAIRY, LIGHT = DRAGON, DARK = GOD, ENHANCE = UPGRADE).
public class CardTests : GameTest
{
	// A monster of the master data (Monster's cached-data row): card HP 300 to 600 over levels 1 to 10.
	static int AddMonster(Monster.RacialType race)
	{
		// race + 1 gives each race its own row and an id of at least 1.
		int id = (int)race + 1;
		// A row of 43 columns, the ones not set here all "0".
		string[] row = Enumerable.Repeat("0", 43).ToArray();
		// Column 3 is the race, column 10 the top level (10).
		row[0] = id.ToString(); row[3] = ((int)race).ToString(); row[10] = "10"; row[11] = "1";
		row[22] = "300"; row[23] = "600";
		Game.database.monsters[id] = new Monster(row);
		return id;
	}

	// HP grows with level / maxLevel (0.5 at level 5): as is for most races, to the power 2/3 for fairies (early
	// growers), 1.5 for dragons and gods (late growers). Cards of no race and upgrade material can't be upgraded.
	[Fact]
	public void GrowthAndUpgradeDependOnTheRace()
	{
		var races = (Monster.RacialType[])Enum.GetValues(typeof(Monster.RacialType));
		Card[] cards = races.Select(r => new Card(AddMonster(r), 5)).ToArray();
		// At level 5: 300 + 300 * 0.5 = 450. Fairies: 300 * 0.5^(2/3) ≈ 189, so 488. Dragons and
		// gods: 300 * 0.5^1.5 ≈ 106, so 406. The fractions are dropped.
		Assert.Equal(new[] { 450, 450, 450, 488, 406, 406, 450, 450 }, cards.Select(c => c.HP));
		Assert.Equal(new[] { false, true, true, true, true, true, true, false }, cards.Select(c => c.readyForUpgrade));
	}
}
