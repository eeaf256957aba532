/// <summary>
/// What stands on a tile. None (0) is bare ground, and Invalid is the same value, since the parser
/// gives None for a name it does not know. The names are those of the XML data, the save files and
/// the sprites; the parser looks at the values 0..64 only. With more than 32 names .NET prints 0 by
/// the second of its two names, so Invalid is declared first and 0 prints None (AnimationTests
/// checks that a saved bare tile reads None).
/// </summary>
enum OperationObjectBuildType
{
    Invalid = 0,
    None = Invalid,

    // nature, grown or planted, never built
    Forest,
    Bush,

    // left by a demolition, cleaned up before the tile is used again
    Ruins,
    AbandonedCoalMine,

    // resources, built where prospecting found them
    CoalMine,
    GasWell,
    GasPlatform,

    // power
    SmallCoalPlant,
    CoalPlant,
    LargeCoalPlant,
    SmallGasTurbinePlant,
    GasTurbinePlant,
    LargeGasTurbinePlant,
    SmallNuclearPlant,
    NuclearPlant,
    LargeNuclearPlant,
    SmallSolarFarm,
    SolarFarm,
    LargeSolarFarm,
    SmallWindFarm,
    WindFarm,
    LargeWindFarm,
    HydroPlant,
    GeothermalPlant,
    TidalPlant,

    // industry and farming
    PaperMill,
    CoGenPaperMill,
    CoGenFarmland,
    CoGenRichFarmland,

    // tourism and trade
    TouristPark,
    AmusementPark,
    NationalPark,
    SkiResort,
    Stadium,
    DolphinWatching,
    Dock,
    MajorPort,
    Airstrip
}
