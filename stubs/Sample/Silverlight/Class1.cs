namespace Sample.Silverlight
{
    public class Class1
    {
    }
}
