# Plain stand-ins for APIInterface2.dll, the tracker SDK APIInterfaceWrapper wraps, and for the kernel32
# loader calls of its APIDelegate. This folder is the working directory of its runs and tests: the dllmap
# finds API_SDK/APIInterface2.dll, and the constructor's file check "API_SDK\APIInterface2.dll" (Mono 6 maps
# no backslashes) finds a link of that literal name. Pattern rules, so that none becomes the default goal.
LIBS += APIInterface2/API_SDK/APIInterface2.dll APIInterface2/kernel32.so

APIInterface2/API_SDK/%.dll: APIInterface2/%.c
	mkdir -p $(dir $@) && gcc -shared -fPIC -fvisibility=hidden -O2 -Wall -o $@ $< -lm -lpthread
	ln -sf 'API_SDK/$*.dll' 'APIInterface2/API_SDK\$*.dll'

APIInterface2/%.so: APIInterface2/%.c
	gcc -shared -fPIC -fvisibility=hidden -O2 -Wall -o $@ $< -ldl
