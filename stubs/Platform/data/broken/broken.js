//[{"start":1,"path":"broken.js"}]
let box;

function setup(args) {
    box = Primitive.cube().setName("Box").setPosition(0, 0, 5);
}

function start(args) {
    const missing = FenvotecObject.find("Nothing here");
    missing.setPosition(0, 1, 0);
}

function update(args) {
    box.rotate(0, 10, 0);
}
