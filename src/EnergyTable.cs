using System.Collections.Generic;

/// <summary>
/// The kinds of energy by id (column: id). What the player has left is saved in energyTable.
/// </summary>
public class EnergyTable : TableBase
{
    private Dictionary<int, Energy> allTableDic = new Dictionary<int, Energy>();

    public override void LoadTable()
    {
        tableName = "EnergyTable";
        ReadRows(vals =>
        {
            Energy energy = new Energy();
            energy.timestamp = string.Empty;
            allTableDic.Add(int.Parse(vals[0]), energy);
        });
    }

    /// <summary>Null for an id not in the table.</summary>
    public Energy GetEnergyByID(int energyID)
    {
        Energy energy;
        allTableDic.TryGetValue(energyID, out energy);
        return energy;
    }
}
