namespace Sample.Wpf
{
    public class Class1
    {
    }
}
