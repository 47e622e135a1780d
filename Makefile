# `make` builds the native library, the tracker stand-in and every .NET project; `make test` also runs the tests.
CXXFLAGS = -O2 -Wall

all: build/libARTTrackSMCPP.so build/art_tracker
	dotnet build ARTTrackSM.slnx

build/libARTTrackSMCPP.so: 005_ARTTrackSMCPP/src/ARTTrackSMCPP.cpp 005_ARTTrackSMCPP/src/ARTTrackSMCPP.h
	mkdir -p build
	g++ $(CXXFLAGS) -shared -fPIC -o $@ $<

build/art_tracker: stubs/tracker/art_tracker.cpp build/libARTTrackSMCPP.so
	g++ $(CXXFLAGS) -I005_ARTTrackSMCPP/src -o $@ $< -Lbuild -lARTTrackSMCPP -Wl,-rpath,'$$ORIGIN'

test: all
	dotnet test ARTTrackSM.slnx --no-build

.PHONY: all test
