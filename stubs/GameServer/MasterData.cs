// Stand-in for the game server's master data (monsters, skills, the map and its waves): read from GameServer.data.json.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer {
	internal class MasterData {
		public StartData start;
		public LevelData perLevel;
		public int[] userExp;
		public int staminaSeconds, diamondPrice, extendStep, maxInventoryCapacity, maxFriendsCapacity;
		public FriendPointData friendPoints;
		public Dictionary<string, DrawData> luckyDraw;
		public string[] monsters, normalSkills, teamSkills;
		public StageData[] stages;
		public FloorData[] floors;
		public NpcData[] helpers;

		public class StartData { public int coin, diamond, friendPoint, maxStamina, teamSize, teamRoom, inventoryCapacity, friendsCapacity; public Dictionary<string, int> partners; public int[] cards; public RewardData[] rewards; }
		public class LevelData { public int maxStamina, teamSize; }
		public class FriendPointData { public int friend, other; }
		public class DrawData { public int cost; public int[] monsters; }
		public class RewardData { public int rewardType; public string rewardValue, title; }
		public class StageData { public int stageId, zoneId, type, stoneType, scene, clearDiamonds; public string name; }
		public class FloorData { public int floorId, stageId, index, stamina, bossMonsterId, exp, maxTeamCost; public string name; public WaveData[] waves; }
		public class WaveData { public bool alert; public EnemyData[] enemies; }
		public class EnemyData { public int monsterId, level, characteristic; public LootData loot; }
		public class LootData { public string type; public int amount, monsterId; }
		public class NpcData { public int uid, level, monsterId; public string name; }

		/// <summary>One monster row, with the fields the server's rules use (indexes of Monster(string[])).</summary>
		public class MonsterRow {
			public int id, attribute, size, maxLevel, expType, baseMergeExp, incMergeExp, baseSellCoin, incSellCoin, baseKillCoin, incKillCoin, evolveMonsterId;
			public List<int> evolutionRule = new List<int>();
			public MonsterRow(string row) {
				string[] f = row.Split('|');
				id = int.Parse(f[0]); attribute = int.Parse(f[4]); size = int.Parse(f[7]); maxLevel = int.Parse(f[10]); expType = int.Parse(f[11]);
				baseMergeExp = int.Parse(f[15]); incMergeExp = int.Parse(f[16]); baseSellCoin = int.Parse(f[17]); incSellCoin = int.Parse(f[18]);
				baseKillCoin = int.Parse(f[19]); incKillCoin = int.Parse(f[20]); evolveMonsterId = int.Parse(f[34]);
				for (int i = 35; i <= 39; i++) if (int.Parse(f[i]) != 0) evolutionRule.Add(int.Parse(f[i]));
			}
			// Card.ExpToLevel / LevelToExp of the client, in the same float arithmetic.
			public int ExpToLevel(int exp) { float p1 = expType * 52.06164f; int q = (int)System.MathF.Floor(System.MathF.Sqrt(exp / p1)) + 1; return q > maxLevel ? maxLevel : q; }
			public int LevelToExp(int level) { return (int)System.MathF.Ceiling(System.MathF.Pow(level - 1, 2) * (expType * 52.06164f)); }
		}

		public Dictionary<int, MonsterRow> monsterRows = new Dictionary<int, MonsterRow>();

		public static MasterData Load(string path) {
			var data = JsonSerializer.Deserialize<MasterData>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
			foreach (string row in data.monsters) { var m = new MonsterRow(row); data.monsterRows[m.id] = m; }
			return data;
		}
	}
}
