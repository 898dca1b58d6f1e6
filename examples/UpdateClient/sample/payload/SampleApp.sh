#!/bin/sh
echo "SampleApp 1.1"
