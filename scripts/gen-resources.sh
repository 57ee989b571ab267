#!/usr/bin/env bash
# Regenerates the Android Resource classes from the resource folders, as the Xamarin build does:
#   AvocetMobileShell/Resources/Resource.Designer.cs  (AvocetMobile.Resource: every resource)
#   Velroren/Resources/Resource.Designer.cs           (Velroren.Avocet.Android.ClientObjects.Resource and
#                                                          Velroren.AvocetVM.Client.Mobile.Resource: the 002
#                                                          library's own resources)
# One `aapt package` run over both folders gives one id space, so all three classes carry the same
# values (what Xamarin's UpdateIdValues does at run time). Every int field is a const.
# Needs Debian's aapt and android-framework-res (apt-get install aapt android-framework-res) and python3.
# The generated files are committed; the build does not run this script.
set -euo pipefail

ROOT="$(cd "$(dirname "$0")/.." && pwd)"
APP_RES="$ROOT/AvocetMobileShell/Resources"
LIB_RES="$ROOT/Velroren/Resources"
MANIFEST="$ROOT/AvocetMobileShell/Properties/AndroidManifest.xml"
FRAMEWORK="${FRAMEWORK_RES:-/usr/share/android-framework-res/framework-res.apk}"

command -v aapt >/dev/null || { echo "aapt not found (apt-get install aapt android-framework-res)" >&2; exit 1; }
[ -f "$FRAMEWORK" ] || { echo "$FRAMEWORK not found (apt-get install android-framework-res)" >&2; exit 1; }

WORK="$(mktemp -d)"
trap 'rm -rf "$WORK"' EXIT

python3 - "$APP_RES" "$LIB_RES" "$MANIFEST" "$FRAMEWORK" "$WORK" <<'PY'
import os, re, shutil, subprocess, sys

app_res, lib_res, manifest, framework, work = sys.argv[1:6]

# aapt accepts only [a-z0-9_.] in file names; Xamarin lower-cases them for aapt and keeps the
# original case in the Resource class. Do the same.
FILE_TYPES = ('layout', 'menu', 'drawable', 'xml', 'raw', 'anim', 'animator', 'mipmap', 'color')
original_names = {}   # (R type, lower-case name) -> name as written

def copy_res(src, dst):
    for folder in sorted(os.listdir(src)):
        path = os.path.join(src, folder)
        if not os.path.isdir(path):
            continue
        rtype = folder.split('-')[0]
        os.makedirs(os.path.join(dst, folder))
        for name in sorted(os.listdir(path)):
            base, ext = os.path.splitext(name)
            out = name
            if rtype in FILE_TYPES:
                out = base.lower() + ext
                original_names[(rtype, base.lower())] = base
            with open(os.path.join(path, name), 'rb') as f:
                data = f.read()
            if name.endswith('.xml'):
                # references to renamed files: @layout/About -> @layout/about
                data = re.sub(rb'@(\+?)(layout|menu|drawable|xml|raw|anim|animator|mipmap)/([A-Za-z0-9_.]+)',
                              lambda m: b'@' + m.group(1) + m.group(2) + b'/' + m.group(3).lower(), data)
            with open(os.path.join(dst, folder, out), 'wb') as f:
                f.write(data)

def run_aapt(res_dirs, manifest_path, out_dir):
    os.makedirs(out_dir)
    cmd = ['aapt', 'package', '-f', '-m', '-J', out_dir, '-M', manifest_path, '-I', framework, '--auto-add-overlay']
    for d in res_dirs:
        cmd += ['-S', d]
    subprocess.run(cmd, check=True)
    for dirpath, _, files in os.walk(out_dir):
        if 'R.java' in files:
            return open(os.path.join(dirpath, 'R.java')).read()
    raise SystemExit('aapt wrote no R.java')

def parse_r(text):
    """R.java -> {type: [(name, kind, value)]} with kind 'int' or 'int[]'."""
    result = {}
    rtype = None
    for m in re.finditer(r'public static final class (\w+) \{|public static final int(\[\])? (\w+)\s*=\s*(\{[^}]*\}|[^;]+);', text, re.S):
        if m.group(1):
            rtype = m.group(1)
            result.setdefault(rtype, [])
        else:
            value = m.group(4).strip()
            if m.group(2):
                items = [v.strip() for v in value.strip('{}').split(',') if v.strip()]
                result[rtype].append((m.group(3), 'int[]', items))
            else:
                result[rtype].append((m.group(3), 'int', value))
    return result

app_copy = os.path.join(work, 'res001')
lib_copy = os.path.join(work, 'res002')
copy_res(app_res, app_copy)
copy_res(lib_res, lib_copy)

# One run over both folders: the one id space of the app.
merged = parse_r(run_aapt([app_copy, lib_copy], manifest, os.path.join(work, 'gen')))

# A run over the library folder alone gives the names the library owns.
os.makedirs(os.path.join(work, 'lib'))
lib_manifest = os.path.join(work, 'lib', 'AndroidManifest.xml')
with open(lib_manifest, 'w') as f:
    f.write('<?xml version="1.0" encoding="utf-8"?>\n'
            '<manifest xmlns:android="http://schemas.android.com/apk/res/android" package="velroren.lib" />\n')
lib_names = {t: {n for n, _, _ in fields} for t, fields in
             parse_r(run_aapt([lib_copy], lib_manifest, os.path.join(work, 'genlib'))).items()}

CLASS_NAMES = {'attr': 'Attribute', 'anim': 'Animation', 'animator': 'Animator', 'array': 'Array',
               'bool': 'Boolean', 'color': 'Color', 'dimen': 'Dimension', 'drawable': 'Drawable',
               'fraction': 'Fraction', 'id': 'Id', 'integer': 'Integer', 'interpolator': 'Interpolator',
               'layout': 'Layout', 'menu': 'Menu', 'mipmap': 'Mipmap', 'plurals': 'Plurals', 'raw': 'Raw',
               'string': 'String', 'style': 'Style', 'styleable': 'Styleable', 'transition': 'Transition',
               'xml': 'Xml'}

def resource_class(indent, only=None):
    lines = [indent + 'public partial class Resource', indent + '{']
    first = True
    for rtype in sorted(merged, key=lambda t: CLASS_NAMES.get(t, t)):
        fields = [f for f in merged[rtype] if only is None or f[0] in only.get(rtype, ())]
        if not fields:
            continue
        if not first:
            lines.append('')
        first = False
        lines += [indent + '    public partial class ' + CLASS_NAMES.get(rtype, rtype.capitalize()), indent + '    {']
        for name, kind, value in sorted(fields, key=lambda f: (f[0].lower(), f[0])):
            name = original_names.get((rtype, name), name)
            if kind == 'int[]':
                lines.append(indent + '        public static int[] %s = new int[] { %s };' % (name, ', '.join(value)))
            else:
                lines.append(indent + '        public const int %s = %s;' % (name, value))
        lines.append(indent + '    }')
    lines.append(indent + '}')
    return lines

HEADER = ['// <auto-generated>',
          '// Made by scripts/gen-resources.sh (aapt over AvocetMobileShell/Resources and',
          '// Velroren/Resources). Do not edit; change the resources and run the script again.',
          '// </auto-generated>',
          '#pragma warning disable 1591',
          '']

def write(path, namespaces):
    out = list(HEADER)
    for i, (ns, only) in enumerate(namespaces):
        if i:
            out.append('')
        out += ['namespace ' + ns, '{'] + resource_class('    ', only) + ['}']
    with open(path, 'w', newline='\n') as f:
        f.write('\n'.join(out) + '\n')

write(os.path.join(app_res, 'Resource.Designer.cs'), [('AvocetMobile', None)])
write(os.path.join(lib_res, 'Resource.Designer.cs'),
      [('Velroren.Avocet.Android.ClientObjects', lib_names), ('Velroren.AvocetVM.Client.Mobile', lib_names)])
print('wrote', os.path.join(app_res, 'Resource.Designer.cs'))
print('wrote', os.path.join(lib_res, 'Resource.Designer.cs'))
PY
