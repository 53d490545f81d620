/*
 * Help topics with a long underlying type: Home is 0, Script is 1.
 */
namespace Input.Observer.UI.Help;

public enum HelpTopic : long
{
    Home = 0,
    Script = 1,
}
