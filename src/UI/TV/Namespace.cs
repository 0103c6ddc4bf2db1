// Imported by the campaign and sandbox strategies; nothing in it is used.
namespace Assets.Scripts.UI.TV
{
}
