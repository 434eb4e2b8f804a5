// Objective text and reward for each level.
public static class MissionDescription {
	/// <summary>
	/// Indexed by level, ten entries to match the ten rewards; Scenes hands this same array to
	/// Level_Changer.objectiveTexts.
	/// </summary>
	public static string[] Objective_Text = {
		"Harvest the wheat and corn, hitch the trolley, collect the crop and deliver it.",
		"Plough the field with the tractor.",
		"Sow the wheat seeds in the field.",
		"Water the corn field.",
		"Harvest the wheat with the harvester.",
		"Harvest the corn with the harvester.",
		"Harvest the wheat and corn with the harvester, hitch the trolley to the tractor, collect the crop at the collect point and deliver it.",
		"Carry the hay to the barn with the trolley.",
		"Deliver the corn to the market.",
		"Harvest every field and deliver the crop."
	};
	/// <summary>
	/// Rewards start at 100 and rise by 50 per level, to 550 for the tenth.
	/// </summary>
	public static int[] rewards = { 100, 150, 200, 250, 300, 350, 400, 450, 500, 550 };
}
