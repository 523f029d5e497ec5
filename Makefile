# Builds the program, its stand-ins and tests into build/, runs the tests, starts the program.
BUILD = build
NATIVE = $(patsubst stubs/native/%.c,$(BUILD)/lib%.so,$(wildcard stubs/native/*.c))
NUGET = $(or $(NUGET_PACKAGES),$(HOME)/.nuget/packages)
XUNIT = $(NUGET)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe

.PHONY: all test run clean

all: $(NATIVE)
	dotnet build tests/GalmeLio.Tests/GalmeLio.Tests.csproj -nologo -v q

$(BUILD)/lib%.so: stubs/native/%.c
	@mkdir -p $(BUILD)
	gcc -shared -fPIC -O2 -Wall -o $@ $< -lm

test: all
	@cd $(BUILD) && rm -f tests.xml && { MONO_IOMAP=all xvfb-run -a mono $(XUNIT) GalmeLio.Tests.dll -noshadow -parallel none -xml tests.xml; r=$$?; \
	  echo "xunit: $$(grep -o ' passed="[0-9]*"' tests.xml | head -1 | grep -o '[0-9]*') passed, $$(grep -o ' failed="[0-9]*"' tests.xml | head -1 | grep -o '[0-9]*') failed"; exit $$r; }

run: all
	cd $(BUILD) && MONO_IOMAP=all xvfb-run -a mono GalmeLio.exe $(ARGS)

clean:
	rm -rf $(BUILD) src/obj stubs/*/obj tests/*/obj
