/// <summary>
/// Empty class that holds no members.
/// </summary>
public class Constants
{
    
}
