/*
 * Reads and writes the player's energy through the Energy entry that EnergyTable holds for the
 * static id. Each change is saved to the database along with a timestamp.
 */
using System;

/// <summary>
/// The player's energy: the EnergyTable entry <see cref="id"/>, saved with the time it was set.
/// </summary>
public class EnergyManager
{
    public static int id = 1;

    private static EnergyManager instance;
    public static EnergyManager Instance
    {
        get
        {
            if (instance == null)
                instance = new EnergyManager();
            return instance;
        }
    }

    private Energy GetEnergy()
    {
        EnergyTable table = Configurations.Instance.GetTabelByTabelType(ConfigType.EnergyTable) as EnergyTable;
        // This returns null when the table has no entry for id, in which case GetEnergyOwn and
        // SetEnergy throw.
        return table.GetEnergyByID(id);
    }

    public int GetEnergyOwn()
    {
        return GetEnergy().own;
    }

    public void SetEnergy(int own)
    {
        Energy energy = GetEnergy();
        energy.own = own;
        // The "s" format writes local time as year-month-dayThour:minute:second, with no time
        // zone.
        energy.timestamp = DateTime.Now.ToString("s");
        // needOpenDB is false here, as in CollectedAllyManager, and the saved values are the ones
        // just set on the shared Energy object.
        TempleData.Instance.UseDB(false, () => DataBaseManager.instance.SaveEnergyData(id, energy.own, energy.timestamp));
    }
}
