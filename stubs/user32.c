/* Stand-in for Windows' user32.dll: no windows here, so each call prints itself. */
#include <stdio.h>

int ShowWindow(void *hWnd, int cmdShow) {
	printf("ShowWindow(%ld, %d)\n", (long)hWnd, cmdShow);
	return fflush(stdout) == 0;
}

int SetForegroundWindow(void *hWnd) {
	printf("SetForegroundWindow(%ld)\n", (long)hWnd);
	return fflush(stdout) == 0;
}
