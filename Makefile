# Builds the native pieces (the Windows stand-in and FolderDLL) into build/, then the C# solution.
# `make test` runs every test inside the stand-in Windows (stubs/windows/run) under Xvfb.
CFLAGS ?= -O2 -Wall -Wno-format-truncation -fPIC
BUILD := build

all: native
	dotnet build VCFS.slnx

native: $(BUILD)/libFolderDLL.so

$(BUILD)/libwindows.so: stubs/windows/windows.c stubs/windows/windows.h
	mkdir -p $(BUILD)
	$(CC) $(CFLAGS) -shared -o $@ stubs/windows/windows.c -lX11
	ln -sf libwindows.so $(BUILD)/libshell32.so
	ln -sf libwindows.so $(BUILD)/libuser32.so

$(BUILD)/libFolderDLL.so: VCFS/FolderDLL/FolderDLL.c $(BUILD)/libwindows.so
	$(CC) $(CFLAGS) -shared -Istubs/windows -o $@ $< -L$(BUILD) -lwindows -Wl,-rpath,'$$ORIGIN'

test: all
	xvfb-run -a stubs/windows/run dotnet test VCFS.slnx --no-build

clean:
	rm -rf $(BUILD)

.PHONY: all native test clean
