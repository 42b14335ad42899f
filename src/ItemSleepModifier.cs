/// <summary>
/// A sleep-time modifier that passes only when every item id in itemsRequired is in the inventory;
/// an empty array passes.
/// </summary>
public class ItemSleepModifier : SleepTimeModifier
{
    public int[] itemsRequired;

    public override bool Check()
    {
        for (int i = 0; i < itemsRequired.Length; i++)
        {
            if (!GameManager.instance.HasInventoryItem(itemsRequired[i]))
            {
                return false;
            }
        }
        return true;
    }
}
