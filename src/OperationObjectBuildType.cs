/// <summary>
/// What stands on a tile. None (0) is bare ground, and Invalid is the same value, since the parser
/// gives None for a name it does not know. The names are those of the XML data, the save files and
/// the sprites; the parser looks at the values 0..64 only. Keep the names at 32 or fewer: .NET
/// then prints 0 by its first name, None (with more names it may print Invalid).
/// </summary>
enum OperationObjectBuildType
{
    None = 0,
    Invalid = None,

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
    CoalPlant,
    LargeCoalPlant,
    GasTurbinePlant,
    LargeGasTurbinePlant,
    NuclearPlant,
    SmallSolarFarm,
    SolarFarm,
    LargeSolarFarm,
    WindFarm,
    LargeWindFarm,
    HydroPlant,
    GeothermalPlant,
    TidalPlant,

    // industry and farming
    PaperMill,
    CoGenPaperMill,
    CoGenFarmland,

    // tourism and trade
    TouristPark,
    AmusementPark,
    NationalPark,
    SkiResort,
    Stadium,
    DolphinWatching,
    Dock
}
