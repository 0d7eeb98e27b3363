/// <summary>
/// AI section speed limits, as (first waypoint, last waypoint, km/h) triples, per car model and track
/// layout. No tuning data exists, so each table is one section over every waypoint.
/// </summary>
public static class AISpeedLimits
{
	/// <summary>
	/// Second element of every triple: the last waypoint of the only section. A bound this high
	/// lets that one section span a whole layout, whatever its waypoint count up to this value.
	/// </summary>
	const int lastWaypoint = 9999;
	/// <summary>
	/// Third element of every triple, in km/h, for all 54 tables. Being const, it is copied into
	/// each initializer, so changing it retunes every table at once; to retune one table, replace
	/// its literal instead.
	/// </summary>
	const int speed = 220;

	/// <summary>
	/// Traced: blazeMonzaNormal[0] = 0, [1] = 9999, [2] = 220, so one section runs from waypoint 0
	/// to 9999 at 220 km/h. Each initializer builds its own array, so the tables share no storage.
	/// The fields are neither readonly nor const, so other code can overwrite an element, or assign
	/// a new array to one table, without touching the rest.
	/// </summary>
	public static int[] blazeMonzaNormal = { 0, lastWaypoint, speed };
	public static int[] blazeMonzaReversed = { 0, lastWaypoint, speed };
	public static int[] blazeCanyonNormal = { 0, lastWaypoint, speed };
	public static int[] blazeCanyonReversed = { 0, lastWaypoint, speed };
	public static int[] blazeCountryNormal = { 0, lastWaypoint, speed };
	public static int[] blazeCountryReversed = { 0, lastWaypoint, speed };
	/// <summary>
	/// Desert layouts are numbered _1 to _3 rather than split into Normal and Reversed. Each car
	/// therefore has nine tables: three layouts in two directions, plus three desert ones.
	/// </summary>
	public static int[] blazeDesert_1 = { 0, lastWaypoint, speed };
	public static int[] blazeDesert_2 = { 0, lastWaypoint, speed };
	public static int[] blazeDesert_3 = { 0, lastWaypoint, speed };
	/// <summary>
	/// The next car repeats the same nine layouts in the same order, as do the r18, sunstorm,
	/// tsunami and vice groups below; every value is the same as in the blaze tables.
	/// </summary>
	public static int[] bulletMonzaNormal = { 0, lastWaypoint, speed };
	public static int[] bulletMonzaReversed = { 0, lastWaypoint, speed };
	public static int[] bulletCanyonNormal = { 0, lastWaypoint, speed };
	public static int[] bulletCanyonReversed = { 0, lastWaypoint, speed };
	public static int[] bulletCountryNormal = { 0, lastWaypoint, speed };
	public static int[] bulletCountryReversed = { 0, lastWaypoint, speed };
	public static int[] bulletDesert_1 = { 0, lastWaypoint, speed };
	public static int[] bulletDesert_2 = { 0, lastWaypoint, speed };
	public static int[] bulletDesert_3 = { 0, lastWaypoint, speed };
	public static int[] r18MonzaNormal = { 0, lastWaypoint, speed };
	public static int[] r18MonzaReversed = { 0, lastWaypoint, speed };
	public static int[] r18CanyonNormal = { 0, lastWaypoint, speed };
	public static int[] r18CanyonReversed = { 0, lastWaypoint, speed };
	public static int[] r18CountryNormal = { 0, lastWaypoint, speed };
	public static int[] r18CountryReversed = { 0, lastWaypoint, speed };
	public static int[] r18Desert_1 = { 0, lastWaypoint, speed };
	public static int[] r18Desert_2 = { 0, lastWaypoint, speed };
	public static int[] r18Desert_3 = { 0, lastWaypoint, speed };
	public static int[] sunstormMonzaNormal = { 0, lastWaypoint, speed };
	public static int[] sunstormMonzaReversed = { 0, lastWaypoint, speed };
	public static int[] sunstormCanyonNormal = { 0, lastWaypoint, speed };
	public static int[] sunstormCanyonReversed = { 0, lastWaypoint, speed };
	public static int[] sunstormCountryNormal = { 0, lastWaypoint, speed };
	public static int[] sunstormCountryReversed = { 0, lastWaypoint, speed };
	public static int[] sunstormDesert_1 = { 0, lastWaypoint, speed };
	public static int[] sunstormDesert_2 = { 0, lastWaypoint, speed };
	public static int[] sunstormDesert_3 = { 0, lastWaypoint, speed };
	public static int[] tsunamiMonzaNormal = { 0, lastWaypoint, speed };
	public static int[] tsunamiMonzaReversed = { 0, lastWaypoint, speed };
	public static int[] tsunamiCanyonNormal = { 0, lastWaypoint, speed };
	public static int[] tsunamiCanyonReversed = { 0, lastWaypoint, speed };
	public static int[] tsunamiCountryNormal = { 0, lastWaypoint, speed };
	public static int[] tsunamiCountryReversed = { 0, lastWaypoint, speed };
	public static int[] tsunamiDesert_1 = { 0, lastWaypoint, speed };
	public static int[] tsunamiDesert_2 = { 0, lastWaypoint, speed };
	public static int[] tsunamiDesert_3 = { 0, lastWaypoint, speed };
	public static int[] viceMonzaNormal = { 0, lastWaypoint, speed };
	public static int[] viceMonzaReversed = { 0, lastWaypoint, speed };
	public static int[] viceCanyonNormal = { 0, lastWaypoint, speed };
	public static int[] viceCanyonReversed = { 0, lastWaypoint, speed };
	public static int[] viceCountryNormal = { 0, lastWaypoint, speed };
	public static int[] viceCountryReversed = { 0, lastWaypoint, speed };
	public static int[] viceDesert_1 = { 0, lastWaypoint, speed };
	public static int[] viceDesert_2 = { 0, lastWaypoint, speed };
	public static int[] viceDesert_3 = { 0, lastWaypoint, speed };
}
