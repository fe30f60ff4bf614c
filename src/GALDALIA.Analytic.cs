// The analytics namespace mainManager imports; the game sends nothing through it here.
namespace GALDALIA.Analytic
{
}
