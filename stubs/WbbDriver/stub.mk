# Stand-in for the ballbar driver WbbDriver.dll: Mono finds it as libWbbDriver.so beside the assembly.
LIBS += WbbDriver/libWbbDriver.so

WbbDriver/libWbbDriver.so: WbbDriver/WbbDriver.c
	gcc -shared -fPIC -O2 -Wall -o $@ $< -lpthread -lm
