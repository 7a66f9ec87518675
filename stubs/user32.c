/*
 * Stand-in for the two user32.dll calls the program makes (ShowWindowAsync, SetForegroundWindow),
 * which exist only on Windows. Built as libUser32.so and libuser32.so beside the program, where
 * Mono looks for them. There is no window manager to ask, so both only report whether they were
 * given a window.
 */
#include <stdint.h>

int ShowWindowAsync(intptr_t hWnd, int cmdShow)
{
    return hWnd != 0;
}

int SetForegroundWindow(intptr_t hWnd)
{
    return hWnd != 0;
}
