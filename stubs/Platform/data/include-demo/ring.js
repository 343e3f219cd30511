//[{"start":1,"path":"main.js"},{"start":12,"path":"spin.js"}]
let cubes = [];

function setup(args) {
    cubes = ring(6, 2, 0);
    cubes.forEach((cube, i) => cube.setColor(shade(i, cubes.length)));
}

function start(args) {
    debug(`Ring of ${cubes.length} cubes built with helpers.js`);
}

// spin.js
const speed = 45;

function update(args) {
    cubes.forEach((cube, i) => cube.rotate(0, speed * args.deltaTime * (i % 2 ? 1 : -1), 0));
}
