#!/usr/bin/env bash
# Stand-in for a web browser: records every address it is asked to open, one line each,
# in $CYMETRO_BROWSER_LOG (default /tmp/cymetro-browser.log).
for a in "$@"; do echo "$a" >> "${CYMETRO_BROWSER_LOG:-/tmp/cymetro-browser.log}"; done
