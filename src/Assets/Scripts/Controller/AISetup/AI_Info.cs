//what the player setup shows of an AI kind: its name and three star ratings
public class AI_Info {
	public string name;
	public AIPlayer.AIPlayerKind aiPlayerKind;
	/// <summary>
	/// Three ratings, in init's order: skill, aggression and risk.
	/// </summary>
	public AIFeature[] aifeatures;

	public AI_Info(AIPlayer.AIPlayerKind aiPlayerKind) {
		this.aiPlayerKind = aiPlayerKind;
		// Regular, Hard, Testing, Tutorial and Easy1 have no case of their own, so they all show
		// as Apprentice with ratings 1, 1, 1.
		switch (aiPlayerKind) {
		case AIPlayer.AIPlayerKind.Hard2:
			init("Baron", 5, 4, 3);
			break;
		case AIPlayer.AIPlayerKind.Medium:
			init("Engineer", 3, 3, 3);
			break;
		case AIPlayer.AIPlayerKind.Medium2:
			init("Merchant", 4, 3, 2);
			break;
		case AIPlayer.AIPlayerKind.Agressive:
			init("Tycoon", 3, 5, 4);
			break;
		case AIPlayer.AIPlayerKind.Easy2:
			init("Clerk", 2, 2, 2);
			break;
		default:
			init("Apprentice", 1, 1, 1);
			break;
		}
	}

	private void init(string name, int skill, int aggression, int risk) {
		this.name = name;
		// Ratings are stored as given, with no limit on their range.
		aifeatures = new AIFeature[] { new AIFeature(skill), new AIFeature(aggression), new AIFeature(risk) };
	}
}

public class AIFeature {
	public int val;

	public AIFeature(int val) {
		this.val = val;
	}
}
