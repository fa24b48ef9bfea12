/* Stand-in for the one call of Windows' winmm.dll that BarCodeDemo makes: timeGetTime, the
   milliseconds of a monotonic clock, wrapping like the original's 32-bit count. Built into
   libwinmm.so, which Mono loads for DllImport("winmm.dll"). */
#include <stdint.h>
#include <time.h>

uint32_t timeGetTime(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (uint32_t)((uint64_t)now.tv_sec * 1000u + (uint64_t)now.tv_nsec / 1000000u);
}
