/*
 * Holds the static mission table as one array of Mission values, each built from a display name, a
 * description format string, a MissionSystem GID constant, a type string, two integer parameters,
 * a credit reward and an icon index. MissionHandler reads the table directly: to decide whether a
 * slot shows a "progress / target" count, it looks up the entry whose GID and Name match the
 * slot's active mission and checks the entry's Type. MissionHandler and MissionPopup get every
 * other mission detail through MissionSystem calls with a slot index.
 */
using UnityEngine;

/// <summary>
/// The master list of missions, in the order they are handed out: MissionSystem starts with the
/// first three and replaces each completed one with the next unused entry.
/// Fields: name, description ({0} is Param1; for TIMED missions Param1 + 1), GID, type, Param1,
/// Param2 (TIMED: the window in seconds; 0 otherwise), credits paid, image ID.
/// Types follow how the GID is reported: GLOBAL counts across games and is saved, SINGLE counts
/// within one game, TIMED counts occurrences inside the Param2 window.
/// Image IDs: 0 pass, 1 crash, 2 landmark, 3 explosion, 4 credits, 5 tap bomb, 6 stunt.
/// Early missions need only the free scene and vehicles; later ones need bought vehicles, then the
/// Classic, Historic and Tourist scenes.
/// </summary>
public static class MissionData
{
	/// <summary>
	/// MissionHandler.IsCounted returns the first entry whose GID and Name both equal the slot's,
	/// so each name and GID pair must stay unique. The Type strings are compared exactly, so
	/// "SINGLE" and "GLOBAL" must keep this spelling and case. If a slot's name matches no entry,
	/// IsCounted returns false and the slot shows no count. Example: "Chain Reaction" is the
	/// table's one TIMED entry, so its slot shows its name, description and 4000 credits, leaves
	/// progress blank, and shows "COMPLETE" only once MissionSystem reports it complete.
	/// </summary>
	public static readonly Mission[] Data = new Mission[]
	{
		new Mission("Rush Hour",			"Let {0} vehicles cross the junction",					MissionSystem.GID_PASS_CARS,				"GLOBAL",	15,		0,	250,	0),
		new Mission("Fender Bender",		"Crash {0} vehicles",									MissionSystem.GID_CRASH_CARS,				"GLOBAL",	5,		0,	250,	1),
		new Mission("Tap Happy",			"Set off {0} tap bombs in one game",					MissionSystem.GID_USE_TAPLOSIVE,			"SINGLE",	3,		0,	250,	5),
		new Mission("Lights Out",			"Knock over {0} traffic lights",						MissionSystem.GID_HIT_LIGHTS,				"GLOBAL",	2,		0,	500,	2),
		new Mission("Heavy Goods",			"Let {0} trucks cross the junction",					MissionSystem.GID_PASS_TRUCK,				"GLOBAL",	5,		0,	500,	0),
		new Mission("Piggy Bank",			"Earn {0} Credits in total",							MissionSystem.GID_EARN_CREDITS,				"GLOBAL",	2500,	0,	500,	4),
		new Mission("Jack-Knifed",			"Crash {0} trucks",										MissionSystem.GID_CRASH_TRUCK,				"GLOBAL",	3,		0,	500,	1),
		new Mission("Wrong Number",			"Smash {0} phone boxes",								MissionSystem.GID_HIT_PHONEBOX,				"GLOBAL",	2,		0,	500,	2),
		new Mission("Coach Trip",			"Let {0} coaches cross the junction",					MissionSystem.GID_PASS_COACH,				"GLOBAL",	5,		0,	750,	0),
		new Mission("Return To Sender",		"Flatten {0} post boxes",								MissionSystem.GID_HIT_POSTBOX,				"GLOBAL",	2,		0,	750,	2),
		new Mission("Parking Fine",			"Set {0} parked cars ablaze in one game",				MissionSystem.GID_BLOW_PARKED,				"SINGLE",	2,		0,	750,	3),
		new Mission("Coach Crash",			"Crash {0} coaches",									MissionSystem.GID_CRASH_COACH,				"GLOBAL",	3,		0,	750,	1),
		new Mission("Bright Lights",		"Smash all {0} Piccadilly signs in one game",			MissionSystem.GID_HIT_PICCADILY,			"SINGLE",	4,		0,	1000,	2),
		new Mission("Courier Service",		"Let {0} bikes cross the junction",						MissionSystem.GID_PASS_COURIER,				"GLOBAL",	10,		0,	1000,	0),
		new Mission("Who You Gonna Call",	"Knock over {0} police boxes",							MissionSystem.GID_HIT_POLICEBOX,			"GLOBAL",	2,		0,	1000,	2),
		new Mission("Special Delivery",		"Crash {0} bikes",										MissionSystem.GID_CRASH_COURIER,			"GLOBAL",	5,		0,	1000,	1),
		new Mission("Big Earner",			"Earn {0} Credits in one game",							MissionSystem.GID_EARN_S_CREDITS,			"SINGLE",	1000,	0,	1000,	4),
		new Mission("Arch Enemy",			"Crash into the archway in {0} games",					MissionSystem.GID_HIT_ARCHWAY,				"GLOBAL",	3,		0,	1000,	2),
		new Mission("Three's Company",		"Let {0} three wheelers cross the junction",			MissionSystem.GID_PASS_3WHEELER,			"GLOBAL",	5,		0,	1000,	0),
		new Mission("Tipping Point",		"Crash {0} three wheelers",								MissionSystem.GID_CRASH_3WHEELER,			"GLOBAL",	3,		0,	1000,	1),
		new Mission("All Aboard",			"Let {0} London buses cross the junction",				MissionSystem.GID_PASS_LONBUS,				"GLOBAL",	10,		0,	1250,	0),
		new Mission("Double Decker Wrecker","Crash {0} London buses",								MissionSystem.GID_CRASH_LONBUS,				"GLOBAL",	5,		0,	1250,	1),
		new Mission("Mini Adventure",		"Let {0} micro cars cross the junction",				MissionSystem.GID_PASS_MICRO,				"GLOBAL",	10,		0,	1250,	0),
		new Mission("Royal Wreck",			"Crash into Buckingham Palace in {0} games",			MissionSystem.GID_HIT_BUCKINGHAM,			"GLOBAL",	2,		0,	1500,	2),
		new Mission("The Italian Job",		"Crash {0} micro cars",									MissionSystem.GID_CRASH_MICRO,				"GLOBAL",	5,		0,	1500,	1),
		new Mission("Over The Top",			"Send {0} vehicles flying over the archway",			MissionSystem.GID_PHYS_ARCHWAY,				"GLOBAL",	3,		0,	1500,	6),
		new Mission("Black Cab",			"Let {0} taxis cross the junction",						MissionSystem.GID_PASS_TAXI,				"GLOBAL",	10,		0,	1500,	0),
		new Mission("Cab Rank",				"Crash {0} taxis",										MissionSystem.GID_CRASH_TAXI,				"GLOBAL",	5,		0,	1500,	1),
		new Mission("Window Shopping",		"Smash the Mayfair showroom in {0} games",				MissionSystem.GID_HIT_DEALER,				"GLOBAL",	2,		0,	1500,	2),
		new Mission("Traditional Tumble",	"Crash {0} London buses in the Traditional scene",		MissionSystem.GID_CRASH_LONBUS_TRADITIONAL,	"GLOBAL",	3,		0,	1500,	1),
		new Mission("Blues And Twos",		"Let {0} police cars through",							MissionSystem.GID_PASS_POLICE,				"GLOBAL",	5,		0,	2000,	0),
		new Mission("Peace And Love",		"Let {0} hippie vans cross the junction",				MissionSystem.GID_PASS_HIPPIE,				"GLOBAL",	10,		0,	2000,	0),
		new Mission("Bad Trip",				"Crash {0} hippie vans",								MissionSystem.GID_CRASH_HIPPIE,				"GLOBAL",	5,		0,	2000,	1),
		new Mission("White Van Man",		"Let {0} white vans cross the junction",				MissionSystem.GID_PASS_WHITEVAN,			"GLOBAL",	10,		0,	2000,	0),
		new Mission("Van Damage",			"Crash {0} white vans",									MissionSystem.GID_CRASH_WHITEVAN,			"GLOBAL",	5,		0,	2000,	1),
		new Mission("Nee Naw",				"Let {0} ambulances through",							MissionSystem.GID_PASS_AMBULANCE,			"GLOBAL",	5,		0,	2000,	0),
		new Mission("Luxury Living",		"Let {0} luxury cars cross the junction",				MissionSystem.GID_PASS_LUXURY,				"GLOBAL",	10,		0,	2500,	0),
		new Mission("Write Off",			"Crash {0} luxury cars",								MissionSystem.GID_CRASH_LUXURY,				"GLOBAL",	5,		0,	2500,	1),
		new Mission("Speed Demon",			"Let {0} sports cars cross the junction",				MissionSystem.GID_PASS_SPORTS,				"GLOBAL",	10,		0,	2500,	0),
		new Mission("Pit Stop",				"Crash {0} sports cars",								MissionSystem.GID_CRASH_SPORTS,				"GLOBAL",	5,		0,	2500,	1),
		new Mission("Filthy Rich",			"Let {0} super luxury cars cross the junction",			MissionSystem.GID_PASS_SUPERLUX,			"GLOBAL",	10,		0,	3000,	0),
		new Mission("Insurance Claim",		"Crash {0} super luxury cars",							MissionSystem.GID_CRASH_SUPERLUX,			"GLOBAL",	5,		0,	3000,	1),
		new Mission("VIP Pass",				"Let {0} limousines cross the junction",				MissionSystem.GID_PASS_LIMOUSINE,			"GLOBAL",	10,		0,	3000,	0),
		new Mission("Red Carpet",			"Crash {0} limousines",									MissionSystem.GID_CRASH_LIMO,				"GLOBAL",	5,		0,	3000,	1),
		new Mission("Down On The Farm",		"Let {0} tractors cross the junction",					MissionSystem.GID_PASS_TRACTOR,				"GLOBAL",	5,		0,	3000,	0),
		new Mission("Harvest Time",			"Crash {0} tractors",									MissionSystem.GID_CRASH_TRACTOR,			"GLOBAL",	3,		0,	3000,	1),
		new Mission("Fire Brigade",			"Let {0} fire engines through",							MissionSystem.GID_PASS_FIRETRUCK,			"GLOBAL",	5,		0,	3500,	0),
		new Mission("Fuel Run",				"Let {0} fuel tankers cross the junction",				MissionSystem.GID_PASS_TANKER,				"GLOBAL",	5,		0,	3500,	0),
		new Mission("Petrol Head",			"Blow up {0} fuel tankers",								MissionSystem.GID_BLOW_PTANKER,				"GLOBAL",	3,		0,	3500,	3),
		new Mission("Chain Reaction",		"Blow up {0} fuel tankers within 30 seconds",			MissionSystem.GID_BLOW_S_PTANKER,			"TIMED",	1,		30,	4000,	3),
		new Mission("Car Carrier",			"Let {0} car transporters cross the junction",			MissionSystem.GID_PASS_TRANSPORTER,			"GLOBAL",	5,		0,	4000,	0),
		new Mission("Spilled Cargo",		"Crash {0} car transporters",							MissionSystem.GID_CRASH_TRANSPORTER,		"GLOBAL",	3,		0,	4000,	1),
		new Mission("Tank Parade",			"Let {0} tanks cross the junction",						MissionSystem.GID_PASS_TANK,				"GLOBAL",	5,		0,	5000,	0),
		new Mission("Tank Buster",			"Crash {0} tanks",										MissionSystem.GID_CRASH_TANK,				"GLOBAL",	3,		0,	5000,	1),
		new Mission("Fill Her Up",			"Set the petrol station alight in {0} games",			MissionSystem.GID_HIT_PETROLSTATION,		"GLOBAL",	2,		0,	5000,	3),
		new Mission("Health And Safety",	"Collapse the scaffolding in {0} games",				MissionSystem.GID_HIT_SCAFFOLD,				"GLOBAL",	2,		0,	5000,	2),
		new Mission("Last Orders",			"Crash into the Queen Vic in {0} games",				MissionSystem.GID_HIT_PUB,					"GLOBAL",	2,		0,	5000,	2),
		new Mission("Classic Crash",		"Crash {0} London buses in the Classic scene",			MissionSystem.GID_CRASH_LONBUS_CLASSIC,		"GLOBAL",	3,		0,	5000,	1),
		new Mission("Classic Carnage",		"Hit {0} sets of 4 landmarks in the Classic scene",		MissionSystem.GID_DESTROY_CLASSIC,			"GLOBAL",	2,		0,	6000,	2),
		new Mission("Time's Up",			"Topple Big Ben in {0} games",							MissionSystem.GID_HIT_BIGBEN,				"GLOBAL",	2,		0,	6000,	2),
		new Mission("Nelson's Fall",		"Knock down Nelson's Column in {0} games",				MissionSystem.GID_HIT_NELSONCOL,			"GLOBAL",	2,		0,	6000,	2),
		new Mission("Off With Their Heads",	"Crash into the Tower of London in {0} games",			MissionSystem.GID_HIT_TOWERLON,				"GLOBAL",	2,		0,	6000,	2),
		new Mission("History Lesson",		"Crash {0} London buses in the Historic scene",			MissionSystem.GID_CRASH_LONBUS_HISTORIC,	"GLOBAL",	3,		0,	6000,	1),
		new Mission("Historic Havoc",		"Hit {0} sets of 4 landmarks in the Historic scene",	MissionSystem.GID_DESTROY_HISTORIC,			"GLOBAL",	2,		0,	7500,	2),
		new Mission("Power Cut",			"Set off Battersea Power Station in {0} games",			MissionSystem.GID_HIT_BATTERSEA,			"GLOBAL",	2,		0,	7500,	3),
		new Mission("Mind The Gap",			"Smash up the Underground in {0} games",				MissionSystem.GID_HIT_SUBWAY,				"GLOBAL",	2,		0,	7500,	2),
		new Mission("Tourist Trap",			"Crash {0} London buses in the Tourist scene",			MissionSystem.GID_CRASH_LONBUS_TOURIST,		"GLOBAL",	3,		0,	7500,	1),
		new Mission("Tourist Terror",		"Hit {0} sets of 4 landmarks in the Tourist scene",		MissionSystem.GID_DESTROY_TOURIST,			"GLOBAL",	2,		0,	10000,	2),
	};
}
