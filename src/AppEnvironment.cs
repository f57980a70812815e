/// <summary>
/// Environment the analytics run in; the Game scene sets DEVELOPMENT.
/// </summary>
public enum AppEnvironment
{
	DEVELOPMENT,
	PRODUCTION
}
