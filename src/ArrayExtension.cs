// The project's array helper namespace; PerfectUI imports it but uses nothing from it.
namespace ArrayExtension
{
}
