using System.Collections.Generic;

/// <summary>
/// The abilities being trained now (the unfinished ones of the saved game).
/// </summary>
public class TrainingManager
{
    private static TrainingManager instance;
    public static TrainingManager Instance
    {
        get
        {
            if (instance == null)
                instance = new TrainingManager();
            return instance;
        }
    }

    private List<TrainingAbility> trainingAbilities = new List<TrainingAbility>();

    public bool hasTraining
    {
        get { return trainingAbilities.Count > 0; }
    }

    public void SetTrainingAbility(List<TrainingAbility> abilities)
    {
        trainingAbilities = abilities;
    }
}
