# Stand-in tracker SDK: one C source built as both DLLs, into the API_SDK/ and API_OTII_SDK/ folders the
# wrappers check, so this folder (with its ngtcker.ini) serves as the working directory of tracker runs.
# Pattern rules, so that none of them becomes the Makefile's default goal. APIOTIIDevice checks the file as
# "API_OTII_SDK\APITrackerOTIIInterface.dll", backslash and all, which Mono 6 no longer maps (MONO_IOMAP is
# gone): a link of that literal name stands beside the folder.
LIBS += APITrackerSDK/API_SDK/APITrackerInterface.dll APITrackerSDK/API_OTII_SDK/APITrackerOTIIInterface.dll

APITrackerSDK/API_SDK/%.dll: APITrackerSDK/tracker_sdk.c
	mkdir -p $(dir $@) && gcc -shared -fPIC -O2 -Wall -o $@ $< -lpthread -lm

APITrackerSDK/API_OTII_SDK/%.dll: APITrackerSDK/tracker_sdk.c
	mkdir -p $(dir $@) && gcc -shared -fPIC -O2 -Wall -DOTII -o $@ $< -lpthread -lm
	ln -sf 'API_OTII_SDK/$*.dll' 'APITrackerSDK/API_OTII_SDK\$*.dll'
