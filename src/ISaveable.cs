/// <summary>
/// A part of the game whose state goes into the save file: OnSave writes its sections into the
/// container and OnLoad reads them back from a container filled from that file.
/// </summary>
interface ISaveable
{
    void OnSave(ConfigDataContainer data);

    void OnLoad(ConfigDataContainer data);
}
