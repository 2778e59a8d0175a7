// The edition that is running.
public class Contents
{
	public static Content content = Content.Demo;
}
