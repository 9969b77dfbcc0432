/// <summary>
/// A node that takes the dog through to its pair.
/// </summary>
public class Portal : Node
{
    public Portal otherEnd;
}
