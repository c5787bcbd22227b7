/* Stand-in for XBMC: prints how it was started, then stays up until it is ended. */
#include <stdio.h>
#include <unistd.h>

int main(int argc, char **argv) {
	printf("%s started with:", argv[0]);
	for(int i = 1; i < argc; i++)
		printf(" %s", argv[i]);
	printf("\n");
	fflush(stdout);
	for(;;)
		pause();
}
