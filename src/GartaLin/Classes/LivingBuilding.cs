namespace GartaLin.Classes
{
    /// <summary>
    /// A house of the workers of workerType.
    /// </summary>
    public class LivingBuilding : ResourceMapEntity
    {
        public WorkerEntity.eWorkerType workerType = WorkerEntity.eWorkerType.WORKER;
    }

    public class MainBuilding : LivingBuilding
    {
    }
}
